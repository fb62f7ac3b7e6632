/*
 * Builds a row for a document tag group: a grey top separator that starts hidden, the group name
 * in 17sp regular black text, and a grey right arrow. Initialize creates and adds the three
 * children, and SetData stores the group and shows its name. MeasureAndLayout sizes and places the
 * children, and its layout branch reads sizes that its measure branch wrote.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Core;

namespace PhoneBook.Droid.Modules.DocCreation.Content.RKD
{
    public class TagGroupView : BaseViewGroup
    {
        View topSeparatorView;
        TextView textView;
        ImageView imageView;

        public DocumentTagGroup Group { get; private set; }
        /// <summary>
        /// Only toggles the separator's visibility; MeasureAndLayout still sizes and positions the
        /// separator whether it is shown or not.
        /// </summary>
        public bool TopSeparatorVisible { get => topSeparatorView.IsVisible(); set => topSeparatorView.SetVisibility(value); }

        public TagGroupView(Context context) : base(context) { /* Необходим для View на xml макетах */ }
        public TagGroupView(Context context, IAttributeSet attrs) : base(context, attrs) { /* Необходим для View на xml макетах */ }
        public TagGroupView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { /* Необходим для View на xml макетах */ }
        public TagGroupView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { /* Необходим для View на xml макетах */ }
        public TagGroupView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { /* Необходим для View на xml макетах */ }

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
        /// With needLayout false it measures the children, and with true it places them using those
        /// measured sizes, so a measure call at the same width must come first. At 3 px per dp and
        /// a width of 1080, the margins are 48 and 9, so a 36 px wide arrow leaves 1080 - 96 - 36 -
        /// 9 = 939 px for the text.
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

            // Row height is the taller of the text and the arrow plus a 16 dp margin above and
            // below: text of 60 px and an arrow of 36 px with 48 px margins gives 156.
            y += Math.Max(imageView.MeasuredHeight, textView.MeasuredHeight) + sidesMargin;

            return new Size(width, y);
        }

        public void SetData(DocumentTagGroup group)
        {
            // Kept so callers can read which group this row shows.
            Group = group;
            textView.Text = group.Name;
        }
    }
}
