using System;

namespace Utility
{
	public static class StringUtils
	{
		/// <summary>
		/// The Russian noun form for the number, from its three forms: for one (1, 21, 101), for a
		/// few (2-4, 22-24) and for many (0, 5-20, 25-30). Example: 1 день, 3 дня, 11 дней.
		/// </summary>
		public static string GetWordForm(this int number, params string[] forms)
		{
			int n = Math.Abs(number) % 100;
			int lastDigit = n % 10;
			if (n >= 11 && n <= 14)
				return forms[2];
			if (lastDigit == 1)
				return forms[0];
			if (lastDigit >= 2 && lastDigit <= 4)
				return forms[1];
			return forms[2];
		}
	}
}
