using System.Security.Cryptography.X509Certificates;
using PhoneBook.Core;

namespace PhoneBook.Droid
{
	/// <summary>
	/// The device's TLS certificate (DataManager.CrtPath).
	/// </summary>
	public static class CrtHelper
	{
		/// <summary>
		/// The certificate's period of validity, told to the user when the server refuses it.
		/// </summary>
		public static string PeriodOfValidity
		{
			get
			{
				var certificate = new X509Certificate2(DataManager.CrtPath);
				return $"Сертификат действителен с {certificate.NotBefore:dd.MM.yyyy} по {certificate.NotAfter:dd.MM.yyyy}";
			}
		}
	}
}
