using System;
using PhoneBook.Core;
using Utility.Logger;

namespace PhoneBook.Droid
{
	/// <summary>
	/// Sets the app's logging up: the first entries say which install and version write them, and
	/// which user and server the app works for once that is known.
	/// </summary>
	public class LogHelper
	{
		private const string LogTag = nameof(LogHelper);

		private static readonly Lazy<LogHelper> instance = new Lazy<LogHelper>(() => new LogHelper());

		public static LogHelper Instance => instance.Value;

		private LogHelper()
		{
		}

		public void InitialConfigure()
		{
			PhoneBookApplication.GetAppInfo(out string packageName, out string version);
			LogManager.LogInfo(LogTag, $"{packageName} {version}, install {LogSender.InstallId?.ToString() ?? "unknown"}");
		}

		/// <summary>
		/// Nothing is written without a login reply (no user yet).
		/// </summary>
		public void ConfigureUserInfo(QrAuthReply qrAuthReply)
		{
			if (qrAuthReply is null)
				return;
			LogManager.LogInfo(LogTag, $"User {qrAuthReply.UserId?.ToString() ?? "-"} at {qrAuthReply.Host}");
		}
	}
}
