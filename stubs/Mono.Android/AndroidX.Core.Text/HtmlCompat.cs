// Stand-in for AndroidX.Core.Text.HtmlCompat.
using Android.Runtime;
using Android.Text;

namespace AndroidX.Core.Text
{
	[Register("androidx/core/text/HtmlCompat", DoNotGenerateAcw = true)]
	public static class HtmlCompat
	{
		public const int FromHtmlModeLegacy = 0;
		public const int FromHtmlModeCompact = 63;

		public static ISpanned FromHtml(string source, int flags) => Html.FromHtml(source, (FromHtmlOptions)flags);
	}
}
