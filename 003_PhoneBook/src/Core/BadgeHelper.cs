/*
 * Turns a positive count into badge text, capped at 9 or 99 depending on the digit length, and
 * reports whether the cap was hit.
 */
using System;

namespace PhoneBook.Core
{
	public static class BadgeHelper
	{
		public static string GetBadgeText(int value, BadgeNumberLength length)
		{
			bool isLimit;
			return GetBadgeText(value, length, out isLimit);
		}

		public static string GetBadgeText(int value, BadgeNumberLength length, out bool limited)
		{
			limited = false;
			var maxNumber = MaxNumber(length);

			string result = null;

			// Zero or negative counts give null, meaning no badge; e.g. 150 with TwoDigits gives
			// "99+" and limited true, while 42 gives "42".
			if (value > 0)
			{
				limited = (value > maxNumber);
				result = limited ? $"{maxNumber}+": value.ToString();
			}

			return result;
		}

		private static int MaxNumber(BadgeNumberLength length)
		{
			switch (length)
			{
				case BadgeNumberLength.OneDigit:
					return 9;

				case BadgeNumberLength.TwoDigits:
					return 99;
			}

			throw new NotSupportedException();
		}

		public enum BadgeNumberLength
		{
			OneDigit,
			TwoDigits
		}
	}
}
