/*
 * The constructor builds the icon and the caption once, stacked vertically and centred; the two
 * setters only pass the image resource and the text on to those views, so the tile keeps no state
 * of its own.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Tile of the notification settings: an icon with a caption under it, both centred.
    /// </summary>
    public class Tile : LinearLayout
    {
        private readonly ImageView imageView;
        private readonly TextView textView;

        public Tile(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
            SetGravity(GravityFlags.CenterHorizontal);

            imageView = new ImageView(context);
            AddView(imageView);

            textView = new TextView(context)
            {
                Gravity = GravityFlags.CenterHorizontal
            };
            textView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            // The size is in sp, so the caption follows the user's font scale.
            textView.SetTextSize(ComplexUnitType.Sp, 13);
            AddView(textView);
        }

        public void SetImageResource(int resId)
        {
            imageView.SetImageResource(resId);
        }

        public void SetText(string text)
        {
            textView.Text = text;
        }
    }
}
