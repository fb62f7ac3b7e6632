/*
 * A header row for the order creation screen with an icon, a bold title and a close button placed
 * left to right. A call with needLayout false measures the children and gives the title whatever
 * width the icon, close button, margins and padding leave. A later call with needLayout true
 * reuses those measured sizes to place the children. All three are centred vertically against one
 * title line, not against the whole title. Callers set Title and subscribe to Close, which
 * forwards to the button's click.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using System.Reactive.Disposables;

namespace PhoneBook.Droid.Modules.OrderControl.Creation
{
    public class HeaderView : BaseViewGroup
    {
        private ImageView iconView;
        private TextView titleView;
        private ImageButton closeButton;

        public string Title { set => titleView.Text = value; }

        public HeaderView(Context context) : base(context) { }

        public HeaderView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public HeaderView(Context context, IAttributeSet attrs, int defStyleAttr) :
            base(context, attrs, defStyleAttr)
        { }

        public HeaderView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) :
            base(context, attrs, defStyleAttr, defStyleRes)
        { }

        protected HeaderView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) :
            base(javaReference, transfer)
        { }

        protected override void Initialize()
        {
            base.Initialize();
            iconView = new ImageView(Context);
            iconView.SetImageResource(Resource.Drawable.error);
            AddView(iconView);

            titleView = new TextView(Context).Apply(_ =>
            {
                _.SetTypeface(Font.Bold, TypefaceStyle.Normal);
                _.SetTextSize(ComplexUnitType.Sp, 24f);
                _.SetTextColor(GetColor(MainColor.DarkGrayCirc6));
                _.IncludeFontPadding = false;
            });
            AddView(titleView);

            closeButton = new ImageButton(Context);
            closeButton.SetImageResource(Resource.Drawable.close10x10);
            // The 10dp padding enlarges the button's touch area around the small glyph.
            ViewUtil.SetPadding(closeButton, ViewUtil.DpToPxInt(10f));
            closeButton.SetBackgroundResource(Android.Resource.Color.Transparent);
            AddView(closeButton);

            int paddingLeft = GetDimensionInt(Resource.Dimension.br_16dp);
            // The close button's own padding is taken off the right padding, so the glyph sits the
            // same distance from the right edge as the icon does from the left.
            int paddingRight = paddingLeft - closeButton.PaddingRight;
            int paddingTop = ViewUtil.DpToPxInt(4f);
            SetPadding(paddingLeft, paddingTop, paddingRight, paddingTop);
        }

        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int iconTitleMargin = ViewUtil.DpToPxInt(8f);
            int titleCloseMargin = ViewUtil.DpToPxInt(4f);
            int availableWidth = size.Width;
            if (!needLayout)
            {
                ViewUtil.Measure(iconView);
                ViewUtil.Measure(closeButton);
                // Whatever width is left goes to the title, e.g. 360 − 16 − 24 − 8 − 4 − 30 − 6 =
                // 272 for those paddings, icon, margins and button widths.
                int titleWidth = availableWidth - PaddingLeft - iconView.MeasuredWidth - iconTitleMargin -
                    titleCloseMargin - closeButton.MeasuredWidth - PaddingRight;
                ViewUtil.Measure(titleView, titleWidth);
            }
            int iconHeight = iconView.MeasuredHeight;
            int titleHeight = titleView.MeasuredHeight;
            // One line height is used instead of the full title height, so the icon and close
            // button line up with the first line and extra lines grow downward.
            int titleTopPadding = titleView.LineHeight;
            int closeHeight = closeButton.MeasuredHeight;
            int maxHeight = new int[] { iconHeight, titleTopPadding, closeHeight }.Max();
            int iconMargin = (maxHeight - iconHeight) / 2;
            int titleMargin = (maxHeight - titleTopPadding) / 2;
            int closeMargin = (maxHeight - closeHeight) / 2;
            int iconY = PaddingTop + iconMargin;
            int titleY = PaddingTop + titleMargin;
            int closeY = PaddingTop + closeMargin;

            // In this pass the measured sizes from the earlier measure call are used as they are;
            // nothing is measured again.
            if (needLayout)
            {
                int x = PaddingLeft;
                ViewUtil.Layout(iconView, x, iconY);
                // The laid-out width moves x past each child.
                x += iconView.Width + iconTitleMargin;

                ViewUtil.Layout(titleView, x, titleY);
                x += titleView.Width + titleCloseMargin;

                ViewUtil.Layout(closeButton, x, closeY);
            }
            // The bottom offset is added again under each child, so space stays even above and
            // below. The tallest bottom (usually a multi-line title) sets the height.
            int height = new int[]
            {
                iconY + iconHeight + iconMargin,
                titleY + titleHeight + titleMargin,
                closeY + closeHeight + closeMargin
            }.Max() + PaddingBottom;
            return new Size(availableWidth, height);
        }

        /// <summary>
        /// Subscriptions go straight to the button's Click event; the header keeps no handler of
        /// its own.
        /// </summary>
        public event EventHandler Close
        {
            add => closeButton.Click += value;
            remove => closeButton.Click -= value;
        }
    }
}
