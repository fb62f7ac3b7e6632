/*
 * Builds a header row with a bold title on the left and a close button on the right, both created
 * in Initialize. MeasureAndLayout runs in two modes. With needLayout false it measures the button
 * and then the title. With needLayout true it places both using those sizes, so the measuring call
 * must come first. SetTitle shows or hides the title, and a click on the button raises
 * CloseClicked.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Droid.Proxy;

namespace PhoneBook.Droid
{
    /// <summary>
    /// Панель вверху каждого окна для принятия Резолюции. Содержит заголовок и кнопку Закрыть
    /// </summary>
    public class MakeDecisionHeaderView : BaseViewGroup
    {
        public MakeDecisionHeaderView(Context context) : base(context)
        {
        }

        public MakeDecisionHeaderView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MakeDecisionHeaderView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs,
            defStyleAttr)
        {
        }

        public MakeDecisionHeaderView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(
            context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected MakeDecisionHeaderView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) :
            base(javaReference, transfer)
        {
        }

        #region UI

        private TextView titleView;

        private ImageButton closeButton;

        public event EventHandler CloseClicked;

        #endregion

        protected override void Initialize()
        {
            base.Initialize();

            titleView = new TextView(Context);
            titleView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            titleView.SetTextSize(ComplexUnitType.Sp, 24);
            titleView.SetIncludeFontPadding(false);
            titleView.SetTextColor(GetColor(Resource.Color.black));
            // The title starts hidden and becomes visible only through SetTitle with non-empty
            // text.
            ViewUtil.SetVisibility(titleView, false);
            AddView(titleView);


            var padding = GetDimensionInt(Resource.Dimension.margin_medium);
            closeButton = new ImageButton(Context);
            closeButton.SetImageResource(Resource.Drawable.ic_cross);
            closeButton.SetPadding(padding, padding, padding, padding);
            closeButton.SetBackgroundResource(global::Android.Resource.Color.Transparent);
            closeButton.Click += (a, b) => CloseClicked?.Invoke(this, EventArgs.Empty);
            AddView(closeButton);
        }

        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            var padding = (int) ViewUtil.DpToPx(0x0C);
            var margin1 = GetDimensionInt(Resource.Dimension.margin_small);
            var w = size.Width;
            var y = padding;


            if (needLayout)
            {
                // Adding PaddingRight shifts the button so the cross icon, not its padded edge,
                // lines up with the inner offset. The button is centred on the title's first line
                // (LineHeight), so a wrapped title keeps the cross at the top.
                ViewUtil.Layout(closeButton,
                                w - closeButton.MeasuredWidth + closeButton.PaddingRight - InnerOffsetHorizontal, 
                                y + (titleView.LineHeight - closeButton.MeasuredHeight) / 2);
                ViewUtil.Layout(titleView, InnerOffsetHorizontal, y);
            }
            else
            {
                ViewUtil.Measure(closeButton);
                // The title's width limit leaves room for the close button. Example: w 1000,
                // offset 40, margin_small 16, and a button 100 wide with right padding 24 give
                // 1000 - 80 - 16 - 100 + 24 = 828.
                ViewUtil.Measure(titleView, w - InnerOffsetHorizontal * 2 - margin1 - closeButton.MeasuredWidth + closeButton.PaddingRight);
            }

            // Height is the padding, then the title's measured height, then the same padding
            // again; the close button does not add to it.
            y += titleView.MeasuredHeight + padding;
            return new Size(w, y);
        }

        public void SetTitle(string title)
        {
            titleView.Text = title;
            ViewUtil.SetVisibility(titleView, !string.IsNullOrEmpty(title));
        }
    }
}
