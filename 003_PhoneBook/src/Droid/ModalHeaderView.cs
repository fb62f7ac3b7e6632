/*
 * Builds a panel header with a drag grabber centred at the top and a single-line title centred
 * below it. When needLayout is false, MeasureAndLayout measures the grabber at fixed grabber
 * dimensions and the title at its natural width capped to the inner width. When it is true, it
 * centres both with those sizes, so measuring has to come first.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Header общих панелей
    /// </summary>
    public class ModalHeaderView : BaseViewGroup
    {
        public ModalHeaderView(Context context) : base(context)
        {
        }

        public ModalHeaderView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ModalHeaderView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs,
            defStyleAttr)
        {
        }

        public ModalHeaderView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context,
            attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ModalHeaderView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(
            javaReference, transfer)
        {
        }

        #region UI

        private View dragView;
        private TextView titleView;

        #endregion
        
        protected override void Initialize()
        {
            base.Initialize();

            dragView = new View(Context);
            dragView.SetBackgroundResource(Resource.Drawable.panel_grabber);
            AddView(dragView);

            titleView = new TextView(Context);
            titleView.SetSingleLine();
            titleView.SetTextColor(GetColor(Resource.Color.text_secondary));
            titleView.SetTextSize(ComplexUnitType.Sp, 17);
            titleView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            AddView(titleView);
        }

        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            var w = size.Width;
            var y = 0;
            var workW = w - InnerOffsetHorizontal * 2;

            // The same horizontal_margin value is used as the gap both above and below the
            // grabber.
            var paddingTop1 = GetDimensionInt(Resource.Dimension.horizontal_margin);
            y += paddingTop1;

            if (needLayout)
                ViewUtil.Layout(dragView, (w - dragView.MeasuredWidth) / 2, y);
            else
                ViewUtil.Measure(dragView, GetDimensionInt(Resource.Dimension.panel_grabber_width),
                                 GetDimensionInt(Resource.Dimension.panel_grabber_height), true, true);

            y += dragView.MeasuredHeight + paddingTop1;
            // A further 8 dp separates the grabber from the title.
            y += (int) ViewUtil.DpToPx(8);

            if (needLayout)
            {
                ViewUtil.Layout(titleView, (w - titleView.MeasuredWidth) / 2, y);
            }
            else
            {
                var maxW = workW;
                // The title is measured unconstrained first and remeasured at workW only when it
                // is wider, so a short title keeps its natural width and stays centred. Example: w
                // 1000, offset 40 give workW 920; a title 1100 wide becomes 920 and is placed at x
                // 40.
                ViewUtil.Measure(titleView);
                if (titleView.MeasuredWidth > maxW)
                    ViewUtil.Measure(titleView, maxW);
            }

            y += titleView.MeasuredHeight;
            // 16 dp of space ends the header below the title.
            y += (int) ViewUtil.DpToPx(16);

            return new Size(w, y);
        }
        
        public void SetTitle(string title)
        {
            // Only the text changes; visibility is left as it is.
            titleView.Text = title;
        }
    }
}
