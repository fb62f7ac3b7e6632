using System;

namespace Utility
{
	public static class StringExtensions
	{
		/// <summary>
		/// Reads a string of hex digits as the bytes it spells.
		/// </summary>
		public static byte[] GetBytesFromHexString(this string hex)
		{
			return Convert.FromHexString(hex);
		}
	}
}
