using Android.Graphics;

namespace Utility
{
	public static class ColorConverter
	{
		/// <summary>
		/// The colour of an HTML hex code ("#RRGGBB" or "#AARRGGBB"); the fallback when there is none
		/// or it cannot be read.
		/// </summary>
		public static Color GetColorFromHtml(this string html, Color fallback)
		{
			if (string.IsNullOrWhiteSpace(html))
				return fallback;
			try
			{
				return Color.ParseColor(html.Trim());
			}
			catch (Java.Lang.IllegalArgumentException)
			{
				return fallback;
			}
		}
	}
}
