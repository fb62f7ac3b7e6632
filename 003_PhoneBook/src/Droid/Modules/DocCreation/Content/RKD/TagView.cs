/*
 * Builds a selectable row for one document tag: a hidden grey top separator, the tag name in 17sp
 * text with search matches on a light yellow background, and a right-side image that starts as a
 * grey arrow and becomes a checkbox icon once SetSelected is called. Initialize creates the
 * children, and MeasureAndLayout sizes and places them the same way as the group row. SetData uses
 * GetMatchesIndexList to find every place the search text occurs before building the styled text.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;

namespace PhoneBook.Droid.Modules.DocCreation.Content.RKD
{
    public class TagView : BaseViewGroup
    {
        View topSeparatorView;
        TextView textView;
        ImageView imageView;

        public DocumentTag Tag { get; private set; }
        public bool TopSeparatorVisible { get => topSeparatorView.IsVisible(); set => topSeparatorView.SetVisibility(value); }

        public TagView(Context context) : base(context) { /* Необходим для View на xml макетах */ }
        public TagView(Context context, IAttributeSet attrs) : base(context, attrs) { /* Необходим для View на xml макетах */ }
        public TagView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { /* Необходим для View на xml макетах */ }
        public TagView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { /* Необходим для View на xml макетах */ }
        public TagView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { /* Необходим для View на xml макетах */ }

        protected override void Initialize()
        {
            base.Initialize();

            topSeparatorView = new View(Context);
            topSeparatorView.SetBackgroundColor(GetColor(Resource.Color.grey));
            topSeparatorView.SetVisibility(false);
            AddView(topSeparatorView);

            textView = new TextView(Context);
            textView.SetTypeface(Font.Regular, Android.Graphics.TypefaceStyle.Normal);
            textView.SetTextSize(Android.Util.ComplexUnitType.Sp, 17);
            textView.SetTextColor(Resource.Color.black.GetColor());
            AddView(textView);

            var imageDrawable = Resource.Drawable.ic_12_arrow_right_grey.GetColoredDrawable(GetColor(Resource.Color.light_grey_font));
            imageView = new ImageView(Context);
            imageView.SetImageDrawable(imageDrawable);
            AddView(imageView);
        }

        /// <summary>
        /// The layout branch uses the image's measured width, so a measure pass with needLayout
        /// false at the same width must come before it. The text gets the width left after both 16
        /// dp side margins, the image and a 3 dp gap.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int sidesMargin = DpToPxInt(16);
            int separatorWidth = DpToPxInt(0.3f);
            int arrowViewMargin = DpToPxInt(3);

            int width = size.Width;

            if (needLayout) topSeparatorView.Layout(sidesMargin, 0);
            else topSeparatorView.SetMeasuredSize(width - sidesMargin, separatorWidth);

            int y = sidesMargin;

            if (needLayout) imageView.Layout(width - sidesMargin - imageView.MeasuredWidth, y);
            else imageView.Measure();

            if (needLayout) textView.Layout(sidesMargin, sidesMargin);
            else textView.Measure(width - sidesMargin * 2 - imageView.MeasuredWidth - arrowViewMargin);

            y += Math.Max(imageView.MeasuredHeight, textView.MeasuredHeight) + sidesMargin;

            return new Size(width, y);
        }

        /// <summary>
        /// Slides a window the length of the search text over the text and compares lowercased
        /// copies, so matching ignores case and overlapping hits are all kept: "aaa" searched for
        /// "aa" gives 0 and 1. A search longer than the text makes the loop skip, and the method
        /// returns an empty list.
        /// </summary>
        List<int> GetMatchesIndexList(string text, string searchText)
        {
            var list = new List<int>();

            for (int i = 0; i <= text.Length - searchText.Length; i++)
            {
                if (text.Substring(i, searchText.Length).ToLower() == searchText.ToLower())
                {
                    list.Add(i);
                }
            }
            return list;
        }

        public void SetData(DocumentTag tag, string highlightedText)
        {
            Tag = tag;

            var text = tag.Name;

            var spannableString = new SpannableString(text);

            // A null or empty search leaves the name unhighlighted and skips the scan.
            if (!string.IsNullOrEmpty(highlightedText))
                foreach (int index in GetMatchesIndexList(text, highlightedText))
                {
                    // Each match gets its own span covering the search length, so overlapping
                    // matches shade one joined region.
                    spannableString.SetSpan(new BackgroundColorSpan(GetColor(Resource.Color.light_yellow)), index, index + highlightedText.Length, SpanTypes.ExclusiveExclusive);
                }

            textView.TextFormatted = spannableString;
        }

        public void SetSelected(bool selected)
        {
            // Replaces the arrow drawable set in Initialize; nothing in this class restores the
            // arrow afterwards.
            imageView.SetImageResource(selected ? Resource.Drawable.ic_checkbox_on : Resource.Drawable.ic_checkbox_off);
        }
    }
}
