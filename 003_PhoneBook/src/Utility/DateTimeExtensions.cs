using System;

namespace Utility
{
	public static class DateTimeExtensions
	{
		/// <summary>
		/// A date that was never set: default(DateTime).
		/// </summary>
		public static bool IsEmpty(this DateTime date) => date == default;

		/// <summary>
		/// The midnight of the latest day on or before the date that falls on startOfWeek.
		/// </summary>
		public static DateTime StartOfWeek(this DateTime date, DayOfWeek startOfWeek)
		{
			int daysSinceStart = (7 + (date.DayOfWeek - startOfWeek)) % 7;
			return date.Date.AddDays(-daysSinceStart);
		}
	}
}
