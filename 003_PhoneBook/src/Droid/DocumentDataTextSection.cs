/*
 * A labelled data row that adds one styled text line below the base section's content and places
 * the base bottom separator under it. MeasureAndLayout serves both the measure pass and the layout
 * pass, chosen by needLayout; the layout pass relies on sizes from an earlier measure pass.
 * SetText stores the value, or the placeholder for null or empty input, and records which case
 * applied in IsEmpty.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    public class DocumentDataTextSection : DocumentDataBaseSection
    {
        private bool isEmpty = true;

        public DocumentDataTextSection(Context context) : base(context)
        {
        }

        public DocumentDataTextSection(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DocumentDataTextSection(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public DocumentDataTextSection(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected DocumentDataTextSection(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Created in Initialize; null before it runs.
        /// </summary>
        protected TextView TextView { get; private set; }

        protected int TextViewTopMargin { get; private set; }

        public override bool IsEmpty => isEmpty;

        protected override void Initialize()
        {
            // The base part is initialized first, so the text view is added after any views the
            // base adds.
            base.Initialize();

            TextView = new TextView(Context);
            TextView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            TextView.SetTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.text_size_common));
            TextView.SetTextColor(GetColor(Resource.Color.colorSecondaryText));
            AddView(TextView);

            TextViewTopMargin = GetDimensionInt(Resource.Dimension.data_section_text_margin_top);
        }

        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            var width = size.Width;
            var height = base.MeasureAndLayout(size, needLayout).Height;

            var left = InnerOffsetHorizontal;
            var contentWidth = width - InnerOffsetHorizontal * 2;

            // Takes one VerticalOffset off the base height and adds it back after the text. This
            // puts the text TextViewTopMargin below the base content and keeps the bottom padding
            // after the text. Example: base height 40, offset 16, margin 8 and text 20 give a text
            // top of 32 and a total of 68.
            height -= VerticalOffset;
            height += TextViewTopMargin;

            if (needLayout)
            {
                // Layout places the view at the size measured earlier, so a call with needLayout
                // false must come first.
                ViewUtil.Layout(TextView, left, height);
            }
            else
            {
                // Width is bounded by the content width between the two horizontal offsets; the
                // measured height then feeds the running total.
                ViewUtil.Measure(TextView, contentWidth, int.MaxValue, true, false);
            }

            height += TextView.MeasuredHeight;
            height += VerticalOffset;

            if (needLayout)
            {
                // Aligns the separator's bottom edge with the section's total height.
                ViewUtil.Layout(BottomSeparator, left, height - BottomSeparator.MeasuredHeight);
            }

            return new Size(width, height);
        }

        public void SetText(string text)
        {
            // Null and empty strings both count as empty and show EmptyDataReplacement instead.
            isEmpty = string.IsNullOrEmpty(text);

            if (isEmpty)
            {
                text = EmptyDataReplacement;
            }

            TextView.Text = text;
        }

        public void SetTextTypeFace(Typeface tf, TypefaceStyle style)
        {
            TextView.SetTypeface(tf, style);
        }

        public void SetTextTextColor(ColorStateList colors)
        {
            TextView.SetTextColor(colors);
        }

        public void SetTextSize(ComplexUnitType unitType, float size)
        {
            TextView.SetTextSize(unitType, size);
        }
    }
}
