/*
 * Builds and arranges a settings panel for a recurring control. The first row holds a period
 * button with a counter. The second row holds an ending button with an optional counter and an
 * optional date button. An optional error line and an optional dates panel are stacked below.
 * Initialize creates every child once and adds it in a fixed order, and MeasureAndLayout then runs
 * as a measure pass (needLayout false) and a layout pass (needLayout true) that walk the same
 * vertical sequence, so the layout pass depends on sizes stored by the preceding measure pass.
 * SetError and ClearError only change the error text, and UpdateError derives the visibility of
 * both error views from it.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace PhoneBook.Droid
{
    public class RecurrentControlPanel : BaseViewGroup
    {
        public CounterView PeriodSizeCV
        {
            get;
            private set;
        }

        public Button PeriodBtn
        {
            get;
            private set;
        }

        public Button EndingBtn
        {
            get;
            private set;
        }

        /// <summary>
        /// Its visibility is not set anywhere in this class; when hidden it takes no room in the
        /// second row and the ending button gets the freed width.
        /// </summary>
        public CounterView IterationsCV
        {
            get;
            private set;
        }

        public Button DateBtn
        {
            get;
            private set;
        }

        /// <summary>
        /// Its visibility is left to callers; when visible it is stacked last, below the error
        /// line, at the full inner width.
        /// </summary>
        public RecurrentControlDatesPanel DatesPanel
        {
            get;
            private set;
        }

        // Private
        private ImageView errorImageView;

        /// <summary>
        /// Shown together with errorImageView only while it holds non-empty text; see UpdateError.
        /// </summary>
        private TextView errorTextView;

        public RecurrentControlPanel(Context context) : base(context)
        {
        }

        public RecurrentControlPanel(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RecurrentControlPanel(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public RecurrentControlPanel(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected RecurrentControlPanel(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void Initialize()
        {
			base.Initialize();
            PeriodBtn = CreateTextButton();
            AddView(PeriodBtn);
            PeriodSizeCV = CreateCounterView();
            AddView(PeriodSizeCV);
            EndingBtn = CreateTextButton();
            AddView(EndingBtn);
            IterationsCV = CreateCounterView();
            AddView(IterationsCV);
            DateBtn = CreateTextButton();
            AddView(DateBtn);
            DatesPanel = CreateDatesPanel();
            AddView(DatesPanel);
            errorImageView = new ImageView(Context);
            // Starts hidden so the error row adds no height until SetError supplies non-empty
            // text.
            ViewUtil.SetVisibility(errorImageView, false);
            errorImageView.SetImageResource(Resource.Drawable.ic_outline_error_orange_14);
            AddView(errorImageView);
            errorTextView = new TextView(Context)
            {
                Ellipsize = Android.Text.TextUtils.TruncateAt.End
            };
            ViewUtil.SetVisibility(errorTextView, false);
            errorTextView.SetIncludeFontPadding(false);
            errorTextView.SetTextSize(ComplexUnitType.Sp, 13f);
            errorTextView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            errorTextView.SetTextColor(GetColor(Resource.Color.attention));
            AddView(errorTextView);
        }

        /// <summary>
        /// Returns the passed width unchanged and, as height, the running currentTop after every
        /// visible row, its margins and PaddingBottom. Example with both paddings 0, marginTopItems
        /// 30px and row heights 60 and 50, with no error or dates: 30+60+30 gives 120, then
        /// 30+50+30 gives 230.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int width = size.Width;
            int currentTop = PaddingTop;
            int defaultMargin = DpToPxInt(16);
            int marginTopItems = DpToPxInt(10);
            // Only the measure pass sizes the second row; the layout pass reuses the MeasuredWidth
            // and MeasuredHeight values it left behind.
            bool shouldMeasureTwoRows = !needLayout;
            // Блок 1
            {
                int xWithIterations;
                if (!needLayout)
                {
                    ViewUtil.Measure(PeriodSizeCV);
                    // Width left for the period button after the counter and a 16dp gap. With
                    // width 400, paddings 16 each, a counter of 100 and a gap of 48px, this gives
                    // 400-32-100-48 = 220.
                    xWithIterations = (width - PaddingLeft - PaddingRight - PeriodSizeCV.MeasuredWidth - DpToPxInt(16));
                    ViewUtil.Measure(PeriodBtn);
                    // The button is first measured at its natural width and only measured again
                    // against xWithIterations when it would overlap the counter, so short titles
                    // keep their own size.
                    if (PeriodBtn.MeasuredWidth > xWithIterations)
                    {
                        ViewUtil.Measure(PeriodBtn, xWithIterations);
                    }
                }
                // The row is as tall as its taller child, and each child is centred by adding half
                // the height difference: a row of 60 and a child of 40 put the child 10px down.
                int firstBlockHeight = Math.Max(PeriodBtn.MeasuredHeight, PeriodSizeCV.MeasuredHeight);
                // tv: Период, cv: время
                currentTop += marginTopItems;
                if (needLayout)
                {
                    ViewUtil.Layout(PeriodBtn, PaddingLeft, currentTop + (firstBlockHeight - PeriodBtn.MeasuredHeight) / 2);
                    // The counter is right-aligned to the inner edge.
                    ViewUtil.Layout(PeriodSizeCV, width - PaddingRight - PeriodSizeCV.MeasuredWidth, currentTop + (firstBlockHeight - PeriodSizeCV.MeasuredHeight) / 2);
                }
                currentTop += firstBlockHeight + marginTopItems;
            }
            // Блок 2
            currentTop += marginTopItems;
            if (shouldMeasureTwoRows)
            {
                // Measure current
                int xWithIterations = width - PaddingLeft - PaddingRight;
                if (ViewUtil.IsVisible(IterationsCV))
                {
                    ViewUtil.Measure(IterationsCV);
                    xWithIterations = xWithIterations - DpToPxInt(16) - IterationsCV.MeasuredWidth;
                }
                if (ViewUtil.IsVisible(DateBtn))
                {
                    ViewUtil.Measure(DateBtn);
                    xWithIterations = xWithIterations - DpToPxInt(16) - DateBtn.MeasuredWidth;
                }
                // Measure ending button
                ViewUtil.Measure(EndingBtn);
                if (EndingBtn.MeasuredWidth > xWithIterations)
                {
                    ViewUtil.Measure(EndingBtn, xWithIterations);
                }
            }
            // Row height is the tallest visible child; a hidden counter or date button is ignored
            // even if it still holds an older measurement.
            int blockHeight = EndingBtn.MeasuredHeight;
            if (ViewUtil.IsVisible(IterationsCV) && IterationsCV.MeasuredHeight > blockHeight)
            {
                blockHeight = IterationsCV.MeasuredHeight;
            }
            if (ViewUtil.IsVisible(DateBtn) && DateBtn.MeasuredHeight > blockHeight)
            {
                blockHeight = DateBtn.MeasuredHeight;
            }
            if (needLayout)
            {
                int x = PaddingLeft;
                // Кнопка 1
                ViewUtil.Layout(EndingBtn, x, currentTop + (blockHeight - EndingBtn.MeasuredHeight) / 2);
                // Кнопка 2
                x = width - PaddingRight;
                // Right-hand controls are placed from the right inner edge leftwards: the counter
                // first, then the date button to its left, with 16dp between them.
                if (ViewUtil.IsVisible(IterationsCV))
                {
                    x -= IterationsCV.MeasuredWidth;
                    ViewUtil.Layout(IterationsCV, x, currentTop + (blockHeight - IterationsCV.MeasuredHeight) / 2);
                    x -= DpToPxInt(16);
                }
                // Кнопка 3
                if (ViewUtil.IsVisible(DateBtn))
                {
                    x -= DateBtn.MeasuredWidth;
                    ViewUtil.Layout(DateBtn, x, currentTop + (blockHeight - DateBtn.MeasuredHeight) / 2);
                    x -= DpToPxInt(16);
                }
            }
            currentTop += blockHeight + marginTopItems;

            // Сообщение об ошибке
            if (ViewUtil.IsVisible(errorTextView))
            {
                // The error row gets a small extra top margin. The icon sits at the left padding,
                // and the text starts after the icon plus errorMarginRight.
                currentTop = currentTop + GetDimensionInt(Resource.Dimension.margin_small_6);
                int errorMarginRight = GetDimensionInt(Resource.Dimension.margin_small_12);
                if (needLayout)
                {
                    ViewUtil.Layout(errorImageView, PaddingLeft, currentTop);
                }
                else
                {
                    // Measuring with 0, 0 passes unspecified specs, so the icon takes its
                    // drawable's own size.
                    errorImageView.Measure(0, 0);
                }
                if (needLayout)
                {
                    ViewUtil.Layout(errorTextView, PaddingLeft + errorImageView.MeasuredWidth + errorMarginRight, currentTop);
                }
                else
                {
                    // The text gets whatever width is left beside the icon and is ellipsized at
                    // the end when longer.
                    ViewUtil.Measure(errorTextView, width - PaddingLeft - PaddingRight - errorImageView.MeasuredWidth - errorMarginRight);
                }
                // The row advances by the taller of the icon and the text.
                currentTop += Math.Max(errorImageView.MeasuredHeight, errorTextView.MeasuredHeight);
            }

            // Панель дат
            if (ViewUtil.IsVisible(DatesPanel))
            {
                if (needLayout)
                {
                    ViewUtil.Layout(DatesPanel, PaddingLeft, currentTop);
                }
                else
                {
                    // Measured against the inner width. Its own 12dp vertical padding comes from
                    // CreateDatesPanel, and another 12dp is added below it here.
                    ViewUtil.Measure(DatesPanel, width - PaddingLeft - PaddingRight);
                }
                currentTop += DatesPanel.MeasuredHeight + DpToPxInt(12);
            }

            currentTop += PaddingBottom;

            return new Size(width, currentTop);
        }

        public void SetError(string error)
        {
            // A null or empty string hides the error row through UpdateError.
            errorTextView.Text = error;
            UpdateError();
        }

        public void ClearError()
        {
            errorTextView.Text = string.Empty;
            UpdateError();
        }

        // Private

        private CounterView CreateCounterView()
        {
            return new CounterView(Context);
        }

        private Button CreateTextButton()
        {
            // The background, minimum sizes and padding are all removed, so the measured size of
            // the button follows its single-line text.
            Button b = new Button(Context)
            {
                Typeface = Font.Regular,
                Background = null,
                Ellipsize = Android.Text.TextUtils.TruncateAt.End
            };
            // TextView and View each keep their own minimum, so both the width and height minimums
            // are zeroed twice.
            b.SetMinWidth(0);
            b.SetMinimumWidth(0);
            b.SetMinHeight(0);
            b.SetMinimumHeight(0);
            b.SetTextSize(ComplexUnitType.Sp, 17);
            b.SetTextColor(ViewUtil.GetColor(Resource.Color.predefined_blue));
            b.SetAllCaps(false);
            b.SetSingleLine();
            b.SetPadding(0, 0, 0, 0);
            return b;
        }

        private RecurrentControlDatesPanel CreateDatesPanel()
        {
            RecurrentControlDatesPanel v = new RecurrentControlDatesPanel(Context);
            ViewUtil.SetPaddingVertical(v, ViewUtil.DpToPxInt(12));
            return v;
        }

        private void UpdateError()
        {
            // The icon and the text are always shown or hidden together, keyed only on whether the
            // text is empty.
            bool visible = !string.IsNullOrEmpty(errorTextView.Text);
            ViewUtil.SetVisibility(errorImageView, visible);
            ViewUtil.SetVisibility(errorTextView, visible);
        }
    }
}
