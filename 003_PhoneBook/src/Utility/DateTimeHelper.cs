using System;

namespace Utility
{
	public static class DateTimeHelper
	{
		/// <summary>
		/// Whether the date was never set (the default value).
		/// </summary>
		public static bool IsEmpty(DateTime dateTime)
		{
			return dateTime == default;
		}
	}
}
