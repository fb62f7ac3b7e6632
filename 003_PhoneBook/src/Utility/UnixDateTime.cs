using System;

namespace Utility
{
	/// <summary>
	/// Converts between local date and time and Unix time in seconds, as the date pickers count it.
	/// </summary>
	public static class UnixDateTime
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static double DateTimeToUnixTimestamp(this DateTime dateTime)
		{
			return (dateTime.ToUniversalTime() - Epoch).TotalSeconds;
		}

		public static DateTime UnixTimestampToDateTime(this long unixTimestamp)
		{
			return Epoch.AddSeconds(unixTimestamp).ToLocalTime();
		}
	}
}
