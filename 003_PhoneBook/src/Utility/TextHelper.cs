using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Utility
{
	public static class TextHelper
	{
		/// <summary>
		/// The digits one after another, e.g. "1234" for 1, 2, 3, 4.
		/// </summary>
		public static string GetString(IEnumerable<int> digits)
		{
			return string.Concat(digits);
		}

		/// <summary>
		/// SHA-256 of the text's UTF-8 bytes, as lower-case hex.
		/// </summary>
		public static string CalculateHash(string text)
		{
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
		}
	}
}
