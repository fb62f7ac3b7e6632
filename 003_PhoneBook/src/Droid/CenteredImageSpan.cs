using Android.Graphics.Drawables;
using Android.Text.Style;

namespace PhoneBook.Droid
{
    /// <summary>
    /// An image span whose drawable sits centred on the text line it replaces.
    /// </summary>
    public class CenteredImageSpan : ImageSpan
    {
        public CenteredImageSpan(Drawable drawable) : base(drawable, AlignCenter)
        {
        }
    }
}
