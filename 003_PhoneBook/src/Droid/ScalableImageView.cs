using Android.Content;
using Android.Util;
using Android.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Image view of the image viewer and the scanned pages; layouts name it as their own view.
    /// </summary>
    public class ScalableImageView : ImageView
    {
        public ScalableImageView(Context context) : base(context)
        {
        }

        public ScalableImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
