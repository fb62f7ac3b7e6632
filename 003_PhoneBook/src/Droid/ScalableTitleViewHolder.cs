/*
 * Title and subtitle header inside a scalable container. Its setters change the title's text, size
 * in raw pixels, typeface and colour, and the subtitle's text and size. The subtitle is shown only
 * when it has text; this is checked once in the constructor and again on each SetSubtitle call.
 */
using Android.Graphics;
using Android.Util;
using Android.Widget;

using Utility.Scalable;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Вью-холдер для заголовка, поддерживающий масштабирование.
    /// </summary>
    public class ScalableTitleViewHolder : ScalableViewHolder<ScalableContainerLayout>
    {
        private readonly TextView TitleTextView;
        private readonly TextView SubtitleTextView;

        public ScalableTitleViewHolder(ScalableContainerLayout itemView) : base(itemView)
        {
            TitleTextView = ItemView.FindViewById<TextView>(Resource.Id.titleView);
            SubtitleTextView = ItemView.FindViewById<TextView>(Resource.Id.subTitleView);

            // Hides the subtitle from the start if the layout gives it no text.
            UpdateSubtitleVisibility();
        }

        public void SetTitle(string title)
        {
            TitleTextView.Text = title;
        }

        public void SetTitleTextSize(int textSize)
        {
            // The Px unit means textSize is in raw pixels, not sp, so any conversion must happen
            // before this call.
            TitleTextView.SetTextSize(ComplexUnitType.Px, textSize);
        }

        public void SetTitleTypeface(Typeface typeface)
        {
            TitleTextView.SetTypeface(typeface, TypefaceStyle.Normal);
        }

        public void SetTitleColor(Color textColor)
        {
            TitleTextView.SetTextColor(textColor);
        }

        public void SetSubtitle(string subtitle)
        {
            SubtitleTextView.Text = subtitle;
            UpdateSubtitleVisibility();
        }

        public void SetSubtitleTextSize(int textSize)
        {
            SubtitleTextView.SetTextSize(ComplexUnitType.Px, textSize);
        }

        private void UpdateSubtitleVisibility()
        {
            // Null or empty text hides the subtitle, while any other text, even whitespace, shows
            // it.
            SubtitleTextView.SetVisibility(!string.IsNullOrEmpty(SubtitleTextView.Text));
        }
    }
}
