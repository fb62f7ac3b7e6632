/*
 * Loads font resources as Typeface objects for the static font catalogues that derive from this
 * class.
 */
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using AndroidX.Core.Content.Resources;

namespace PhoneBook.Droid
{
    public class BaseFont
    {
        #region Internals

        protected BaseFont()
        {
        }

        protected static Typeface GetFont(int resId)
        {
            // Uses the application context, so fonts can be read with no activity at hand.
            return ResourcesCompat.GetFont(Application.Context, resId);
        }

        #endregion
    }
}
