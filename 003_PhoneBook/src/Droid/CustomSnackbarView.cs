/*
 * Shows a snackbar-style row with an optional icon, a text label and an optional borderless text
 * button. Initialize builds the three children once. SetIcon and SetButton switch their
 * visibility, and MeasureAndLayout reads that visibility to decide which children take space.
 * MeasureAndLayout has two modes: the measuring pass fits the text into the width left over after
 * the icon and the button, and the layout pass places the children left to right using those
 * measured sizes. Button clicks reach both the handler passed to SetButton and the ButtonClicked
 * event.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;
using Java.Lang;

namespace PhoneBook.Droid
{
    public class CustomSnackbarView : BaseViewGroup
    {
        ImageView iconView;
        TextView textView;
        Button button;

        /// <summary>
        /// Set only by SetButton. It is null while no button is shown, so the click lambda's
        /// null-conditional call skips it.
        /// </summary>
        Action buttonClickHandler;

        public CustomSnackbarView(Context context)
            : base(context)
        {
        }

        public CustomSnackbarView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public CustomSnackbarView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public CustomSnackbarView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected CustomSnackbarView(nint javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Space above and below the text. It is counted twice in the height that MeasureAndLayout
        /// returns.
        /// </summary>
        public int InnerOffsetVertical { get; set; }

        protected override void Initialize()
        {
            base.Initialize();

            iconView = new ImageView(Context);
            // Stays hidden until SetIcon receives an id.
            ViewUtil.SetVisibility(iconView, false);
            AddView(iconView);

            textView = new TextView(Context);
            textView.SetIncludeFontPadding(false);
            textView.SetTextSize(ComplexUnitType.Dip, 15);
            textView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            textView.SetTextColor(GetColor(Resource.Color.primary, null));
            AddView(textView);

            // The background, elevation and state animator are cleared, and the minimum sizes are
            // zeroed below, so the button measures to its text alone. Horizontal padding is
            // removed but vertical padding is kept.
            button = new Button(Context)
            {
                Background = null,
                Elevation = 0,
                StateListAnimator = null
            };
            ViewUtil.SetVisibility(button, false);
            button.SetMinWidth(0);
            button.SetMinimumWidth(0);
            button.SetMinHeight(0);
            button.SetMinimumHeight(0);
            button.SetPadding(0, button.PaddingTop, 0, button.PaddingBottom);
            button.SetIncludeFontPadding(false);
            button.SetAllCaps(false);
            button.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            button.SetTextSize(ComplexUnitType.Dip, 15);
            button.SetTextColor(GetColorStateList(Resource.Color.base_blue_color_state));
            // Runs the stored handler first, then raises the event.
            button.Click += (a, b) =>
            {
                buttonClickHandler?.Invoke();
                ButtonClicked?.Invoke(this, EventArgs.Empty);
            };
            AddView(button);
        }

        /// <summary>
        /// Both modes return the same height. For example, with InnerOffsetVertical 8 and text 20
        /// high, the height is 8 + 20 + 8 = 36. The width is passed through unchanged.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int gap = GetDimensionInt(Resource.Dimension.small_gap);

            int width = size.Width;
            int innerWidth = width - InnerOffsetHorizontal * 2;
            int topOffset = InnerOffsetVertical;

            bool hasIcon = ViewUtil.IsVisible(iconView);
            bool hasButton = ViewUtil.IsVisible(button);

            if (needLayout)
            {
                int leftOffset = InnerOffsetHorizontal;

                int lineHeight = textView.LineHeight;

                if (hasIcon)
                {
                    // Centres the icon on the first text line. With lineHeight 20 and an icon 16
                    // high, it sits 2 below topOffset.
                    ViewUtil.Layout(iconView, leftOffset, topOffset + (lineHeight - iconView.MeasuredHeight) / 2);
                    leftOffset += iconView.MeasuredWidth + gap;
                }

                ViewUtil.Layout(textView, leftOffset, topOffset);
                leftOffset += textView.MeasuredWidth + gap;

                if (hasButton)
                {
                    ViewUtil.Layout(button, leftOffset, topOffset + (lineHeight - button.MeasuredHeight) / 2);
                    leftOffset += button.MeasuredWidth;
                }
            }
            else
            {
                // Example: with innerWidth 300, gap 8, an icon 24 wide and a button 60 wide, the
                // text gets 300 - 32 - 68 = 200.
                int availableTextWidth = innerWidth;

                if (hasIcon)
                {
                    ViewUtil.Measure(iconView);
                    availableTextWidth -= iconView.MeasuredWidth + gap;
                }

                if (hasButton)
                {
                    ViewUtil.Measure(button);
                    availableTextWidth -= button.MeasuredWidth + gap;
                }

                ViewUtil.Measure(textView, availableTextWidth);
            }
            // Only the text height counts here, so an icon or button taller than the text is not
            // included in the height.
            topOffset += textView.MeasuredHeight + InnerOffsetVertical;

            return new Size(width, topOffset);
        }

        public void SetIcon(int? iconId)
        {
            if (iconId != null)
            {
                ViewUtil.SetVisibility(iconView, true);
                iconView.SetImageResource(iconId.Value);
            }
            else
            {
                ViewUtil.SetVisibility(iconView, false);
                // Clears the image so the hidden view keeps no drawable.
                iconView.SetImageBitmap(null);
            }
        }

        public void SetIconColor(Color color)
        {
            iconView.SetColorFilter(color);
        }

        public void SetText(string text)
        {
            textView.Text = text;
        }

        public void SetTextFormatted(SpannableString textFormatted)
        {
            textView.TextFormatted = textFormatted;
        }

        /// <summary>
        /// A null tuple hides the button, drops the handler and empties the title.
        /// </summary>
        public void SetButton((string title, Action handler)? attrs)
        {
            bool isVisible = attrs != null;
            buttonClickHandler = isVisible ? attrs.Value.handler : null;
            button.Text = isVisible ? attrs.Value.title : string.Empty;
            ViewUtil.SetVisibility(button, isVisible);
        }

        public event EventHandler ButtonClicked;
    }
}
