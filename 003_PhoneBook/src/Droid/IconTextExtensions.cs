using Android.Graphics.Drawables;
using Android.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// A text view's text with an icon before it, the icon kept apart from the text by an offset.
    /// </summary>
    public static class IconTextExtensions
    {
        public static void SetIconAndText(this TextView textView, Drawable icon, string text, int iconOffset)
        {
            textView.Text = text;
            textView.SetCompoundDrawablesWithIntrinsicBounds(icon, null, null, null);
            textView.CompoundDrawablePadding = iconOffset;
        }
    }
}
