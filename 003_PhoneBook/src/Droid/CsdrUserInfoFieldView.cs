/*
 * Lays out one label/value row with three parts: a left title capped near half the width, a
 * right-aligned value taking the remaining width, and an optional extra view after the value. All
 * three are vertically centred on their first text lines. The generic subclass only retypes
 * AdditionalView so callers can use a specific view type without casting. Callers set Title, Text
 * or TextFormatted and may swap AdditionalView. MeasureAndLayout first measures the children, then
 * places them at the measured sizes.
 */
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;
using System.Linq;

namespace PhoneBook.Droid
{
    public class CsdrUserInfoFieldView<ViewT> : CsdrUserInfoFieldView where ViewT : View
    {
        public CsdrUserInfoFieldView(Context context) : base(context) { }
        public CsdrUserInfoFieldView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CsdrUserInfoFieldView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public CsdrUserInfoFieldView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected CsdrUserInfoFieldView(nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// The getter casts with as, so it returns null when the stored view is not a ViewT, even
        /// if a view is set.
        /// </summary>
        public new ViewT? AdditionalView {
            get {
                return base.AdditionalView as ViewT;
            }
            set {
                base.AdditionalView = value;
            }
        }
    }

    public class CsdrUserInfoFieldView : BaseViewGroup
    {
        /// <summary>
        /// Backing field for the optional extra child; the setter keeps it and the view group's
        /// child list in step.
        /// </summary>
        private View? additionalView;

        public CsdrUserInfoFieldView(Context context) : base(context) { }
        public CsdrUserInfoFieldView(Context context, IAttributeSet? attrs) : base(context, attrs) { }
        public CsdrUserInfoFieldView(Context context, IAttributeSet? attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public CsdrUserInfoFieldView(Context context, IAttributeSet? attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected CsdrUserInfoFieldView(nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void Initialize()
        {
            base.Initialize();

            TitleView = new TextView(Context) { 
                TextAlignment = TextAlignment.TextStart,
                Ellipsize = TextUtils.TruncateAt.End,
            };
            TitleView.SetTypeface(Font.Regular, 0);
            TitleView.SetTextColor(GetColor(Resource.Color.list_field_title_color));
            TitleView.SetTextSize(ComplexUnitType.Sp, FontSizeInSp);
            AddView(TitleView);

            TextView = new TextView(Context) {
                TextAlignment = TextAlignment.TextEnd,
                Ellipsize = TextUtils.TruncateAt.End,
            };
            TextView.SetTypeface(Font.Regular, 0);
            TextView.SetTextColor(GetColor(Resource.Color.list_field_text_color));
            TextView.SetTextSize(ComplexUnitType.Sp, FontSizeInSp);
            AddView(TextView);
        }

        public View? AdditionalView {
            get {
                return additionalView;
            }
            set {
                // The old view is removed before the new one is added, so at most one extra child
                // is attached; setting null just removes it.
                if (additionalView is not null) {
                    RemoveView(additionalView);
                }
                additionalView = value;
                if (additionalView is not null) {
                    AddView(additionalView);
                }
            }
        }

        public string Title {
            get {
                return TitleView.Text;
            }
            set {
                TitleView.Text = value;
            }
        }

        public string Text {
            get {
                return TextView.Text;
            }
            set {
                TextView.Text = value;
            }
        }

        public ICharSequence TextFormatted {
            get {
                return TextView.TextFormatted;
            }
            set {
                TextView.TextFormatted = value;
            }
        }

        /// <summary>
        /// Shared text size for the title and value, applied once in Initialize; later reads do not
        /// restyle existing text views.
        /// </summary>
        public float FontSizeInSp => 15f;

        /// <summary>
        /// Both are assigned in Initialize; the null! initialiser only quiets nullable warnings
        /// until then.
        /// </summary>
        protected TextView TitleView { get; private set; } = null!;
        protected TextView TextView { get; private set; } = null!;

        /// <summary>
        /// Only the value text's typeface changes; the title keeps the regular font.
        /// </summary>
        public void SetTextFont(bool isMediumTextFont)
        {
            var font = isMediumTextFont ? Font.Medium : Font.Regular;
            TextView.SetTypeface(font, 0);
        }

        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            // Height of the first text line, used for vertical centring, so multi-line titles or
            // values align on their top line rather than their full height.
            int getLineHeight(TextView textView)
            {
                var bounds = new Android.Graphics.Rect();
                textView.GetLineBounds(0, bounds);
                return bounds.Height();
            }

            var spacingHorizontal = GetDimensionInt(Resource.Dimension.list_field_spacing_horizontal);
            var viewSpacingHorizontal = GetDimensionInt(Resource.Dimension.list_field_spacing_small_horizontal);
            int screenWidth = size.Width;

            // Upper bound for the title: half the width after the gap, minus one inset. With width
            // 1080, gap 16 and inset 48, it is 1064 / 2 − 48 = 484.
            int tableWidth = (screenWidth - viewSpacingHorizontal) / 2 - InnerOffsetHorizontal;

            if (!needLayout) {
                // The title is first measured loosely. It is measured again at tableWidth only if
                // it reports more than that, so short titles keep their natural width.
                ViewUtil.Measure(TitleView, tableWidth, int.MaxValue, false, false);
                if (TitleView.MeasuredWidth > tableWidth) {
                    ViewUtil.Measure(TitleView, tableWidth);
                }
            }

            if (!needLayout) {
                // The value gets what the title leaves: the width minus both insets, the title and
                // the gap. When the extra view is visible, its width and spacing are also
                // subtracted.
                int textWidth = screenWidth - InnerOffsetHorizontal - TitleView.MeasuredWidth - viewSpacingHorizontal - InnerOffsetHorizontal;
                bool hasAdditionalView = AdditionalView?.IsVisible() == true; 
                if (hasAdditionalView) {
                    ViewUtil.Measure(AdditionalView!);
                    textWidth -= spacingHorizontal + AdditionalView!.MeasuredWidth;
                }
                ViewUtil.Measure(TextView, textWidth);
            }

            int titleViewHeight = getLineHeight(TitleView);
            int textViewHeight = getLineHeight(TextView);
            bool checkViewVisible = AdditionalView?.IsVisible() == true;
            int checkViewHeight = checkViewVisible ? AdditionalView!.MeasuredHeight : 0;
            int lineMaxHeight = new[] { titleViewHeight, textViewHeight, checkViewHeight }.Max();
            // Each child is offset by half the difference between its first-line height and the
            // tallest one. A 40-pixel sticker beside 30-pixel text lines puts the text at y 5.
            int titleY = (lineMaxHeight - titleViewHeight) / 2;
            int textY = (lineMaxHeight - textViewHeight) / 2;
            int checkY = (lineMaxHeight - checkViewHeight) / 2;

            if (needLayout) {
                int x = InnerOffsetHorizontal;
                ViewUtil.Layout(TitleView, x, titleY);
                x += TitleView.MeasuredWidth + viewSpacingHorizontal;

                ViewUtil.Layout(TextView, x, textY);
                x += TextView.MeasuredWidth;

                if (checkViewVisible) {
                    x += spacingHorizontal;
                    ViewUtil.Layout(AdditionalView!, x, checkY);
                    x += AdditionalView!.MeasuredWidth;
                }
            }

            // The row's height is the lowest bottom edge among the children, so a multi-line title
            // or value makes the row taller than lineMaxHeight.
            int linMaxHeight = new[] {
                titleY + TitleView.MeasuredHeight,
                textY + TextView.MeasuredHeight,
                checkY + checkViewHeight
            }.Max();

            return new Size(screenWidth, linMaxHeight);
        }

        public void SetTitleInSingleLine(bool singleLine)
        {
            TitleView.SetSingleLine(singleLine);
        }

        public void SetTextInSingleLine(bool singleLine)
        {
            TextView.SetSingleLine(singleLine);
        }
    }
}
