using System;

namespace Utility
{
	public static class DateTimeExtensions
	{
		/// <summary>
		/// A date that was never set: default(DateTime).
		/// </summary>
		public static bool IsEmpty(this DateTime date) => date == default;
	}
}
