/*
 * Sets a TextView's text from a string resource parsed as legacy-mode HTML, using an empty string
 * when the view has no Resources.
 */
using Android.Widget;
using AndroidX.Core.Text;

namespace PhoneBook.Droid.Utility
{
    public static class TextViewExtensions
    {
        public static void SetFormattedTextFromHtmlResource(this TextView textView, int htmlResource)
        {
            textView.TextFormatted = HtmlCompat.FromHtml(textView.Resources?.GetString(htmlResource) ?? string.Empty, HtmlCompat.FromHtmlModeLegacy);
        }
    }
}
