using System;

namespace PhoneBook.Droid
{
	/// <summary>
	/// What the app's logs are sent with: the install id that the crash service gave this install
	/// (null when it gave none).
	/// </summary>
	public static class LogSender
	{
		public static Guid? InstallId { get; set; }
	}
}
