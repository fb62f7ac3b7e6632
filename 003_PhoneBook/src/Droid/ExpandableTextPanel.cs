/*
 * Shows a block of text that, when it runs past a set number of lines, is cut to a preview ending
 * with an inline expand button, and can be opened to the full text with a collapse button after
 * its last line. SetText and the style setters feed UpdatePreview, which asks Truncater for the
 * preview and records whether truncation happened. MeasureAndLayout runs with needLayout false to
 * measure the children and with true to place them, and it stores the collapsed and expanded
 * heights. The buttons flip the expanded flag, and UpdateAnimated cross-fades the views while
 * animatedH moves the panel from its current height to the target height.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using PhoneBook.Droid.Utility;
using System;
using Color = Android.Graphics.Color;
using Point = Android.Graphics.Point;

namespace PhoneBook.Droid
{
    public class ExpandableTextPanel : BaseViewGroup
    {
        /// <summary>
        /// Separator between the text and a button. Its measured width offsets both buttons from
        /// the end of the text, and it also starts the side text passed to Truncater.
        /// </summary>
        private const string whitespace = " ";
        private const string expandBtnTitle = "[…]";
        private const string collapseBtnTitle = "[скрыть]";

        /// <summary>
        /// Holds the truncated preview, while fullTextView holds the whole text. Outside an
        /// animation only one of the two is visible.
        /// </summary>
        private TextView previewTextView;
        private TextView fullTextView;
        private Button expandButton;
        private Button collapseButton;

        private Typeface font;
        private int textSizeInSp;
        private Color textColor;
        private Color btnTitleColor;
        private int previewMaxLines;

        private string fullText;

        /// <summary>
        /// Set by UpdatePreview when the text did not fit in previewMaxLines. While it is false
        /// neither button is shown, and the full text view is used even while collapsed.
        /// </summary>
        private bool truncated;
        /// <summary>
        /// Whether the user opened the full text. SetText resets it only when the text actually
        /// changes.
        /// </summary>
        private bool expanded;

        /// <summary>
        /// Heights of the panel in each state. They are recomputed by every MeasureAndLayout call
        /// that does not return early, and UpdateAnimated reads them as its target height.
        /// </summary>
        private int collapsedH;
        private int expandedH;
        /// <summary>
        /// Non-null only while the expand/collapse animation runs. MeasureAndLayout then returns
        /// this height and skips all child measuring and layout, so children keep their last
        /// positions.
        /// </summary>
        private int? animatedH;

        /// <summary>
        /// Width the current preview was truncated for. MeasureAndLayout re-truncates whenever the
        /// offered width differs, and setting this to 0 forces that on the next pass.
        /// </summary>
        private int previewWidth;

        public ExpandableTextPanel(Context context)
            : base(context)
        {
        }

        public ExpandableTextPanel(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ExpandableTextPanel(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public ExpandableTextPanel(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ExpandableTextPanel(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Children are created and added before ApplyAttributes, which styles all four of them.
        /// With no text yet, truncated and expanded are both false, so the first
        /// UpdateItemsVisibility shows only the empty full text view.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            font = Font.Regular;
            textSizeInSp = 15;
            textColor = GetColor(Resource.Color.textGrayDark);
            btnTitleColor = GetColor(Resource.Color.textBlue);
            previewMaxLines = 4;

            previewTextView = CreateTextView();
            AddView(previewTextView);

            fullTextView = CreateTextView();
            AddView(fullTextView);

            expandButton = CreateButton();
            expandButton.Text = expandBtnTitle;
            expandButton.Click += ExpandButton_Click;
            AddView(expandButton);

            collapseButton = CreateButton();
            collapseButton.Text = collapseBtnTitle;
            collapseButton.Click += CollapseButton_Click;
            AddView(collapseButton);

            ApplyAttributes();
            UpdateItemsVisibility();
        }

        /// <summary>
        /// Called with needLayout false to measure and with needLayout true to position children.
        /// The layout pass reuses sizes from the earlier measure pass and measures nothing itself.
        /// The returned height is expandedH when the full text shows (expanded or not truncated)
        /// and collapsedH otherwise.
        /// </summary>
        protected override Android.Util.Size MeasureAndLayout(Android.Util.Size size, bool needLayout)
        {
            var width = size.Width;

            if (previewWidth != width)
            {
                // Text wrapping depends on width, so the preview is re-truncated whenever the
                // panel is offered a new width.
                UpdatePreview(width);
            }

            if (animatedH.HasValue)
            {
                return new Android.Util.Size(width, animatedH.Value);
            }

            // Rounded up so a button placed after this space does not overlap the final glyph.
            var whitespaceWidth = (int)Math.Ceiling(previewTextView.Paint.MeasureText(whitespace));

            if (!needLayout)
            {
                ViewUtil.Measure(previewTextView, width);
                ViewUtil.Measure(expandButton);
                ViewUtil.Measure(fullTextView, width);
                ViewUtil.Measure(collapseButton);
            }

            if (needLayout)
            {
                ViewUtil.Layout(previewTextView, 0, 0);
                ViewUtil.Layout(fullTextView, 0, 0);

                if (truncated)
                {
                    var endPoint = GetTextEndPoint(previewTextView, width);
                    // Subtracting the left padding puts the button's visible title, not its padded
                    // edge, one space after the last preview character. The y puts the title's
                    // bottom (button bottom minus its bottom padding) on the bottom of the last
                    // line.
                    var x = endPoint.X + whitespaceWidth - expandButton.PaddingLeft;
                    var y = endPoint.Y - expandButton.MeasuredHeight + expandButton.PaddingBottom;
                    ViewUtil.Layout(expandButton, x, y);
                }
            }

            // Read after the measure pass, so both heights are the children's measured heights at
            // this width.
            collapsedH = previewTextView.MeasuredHeight;
            expandedH = fullTextView.MeasuredHeight;

            if (truncated)
            {
                // The collapse button position is computed in both passes, because moving it to a
                // new line also raises expandedH, which the measure pass must return.
                var endPoint = GetTextEndPoint(fullTextView, width);
                var collapseButtonWidth = collapseButton.MeasuredWidth;
                var collapseButtonHeight = collapseButton.MeasuredHeight;

                var x = endPoint.X + whitespaceWidth - collapseButton.PaddingLeft;
                var y = endPoint.Y - collapseButtonHeight + collapseButton.PaddingBottom;

                // normal case: collapse button should be at the end of the last line
                if (width - x - collapseButtonWidth + collapseButton.PaddingRight < 0)
                {
                    // textView or parent view is too small to fit collapse button inline, put it to the next line
                    expandedH += fullTextView.LineHeight;
                    // Example: width 300, last line ending at x 250, and a button 80 wide with
                    // right padding 10 give 300 - 250 - 80 + 10 = -20. The button then moves to
                    // the left edge with its padding pulled outside, and expandedH grows by one
                    // line height, with the title resting on the new bottom.
                    x = -collapseButton.PaddingLeft;
                    y = expandedH - collapseButtonHeight + collapseButton.PaddingBottom;
                }

                if (needLayout)
                {
                    ViewUtil.Layout(collapseButton, x, y);
                }
            }

            var currentH = expanded || !truncated ? expandedH : collapsedH;
            return new Android.Util.Size(width, currentH);
        }

        /// <summary>
        /// Font changes alter text metrics, so previewWidth is cleared to make the next
        /// MeasureAndLayout re-truncate the preview.
        /// </summary>
        public void SetFont(Typeface font)
        {
            this.font = font;
            previewWidth = 0;
            ApplyFont();
        }

        /// <summary>
        /// Clears previewWidth for the same reason as SetFont.
        /// </summary>
        public void SetTextSize(int textSizeInSp)
        {
            this.textSizeInSp = textSizeInSp;
            previewWidth = 0;
            ApplyTextSize();
        }

        public void SetTextColor(Color textColor)
        {
            this.textColor = textColor;
            ApplyTextColor();
        }

        public void SetBtnTitleColor(Color btnTitleColor)
        {
            this.btnTitleColor = btnTitleColor;
            ApplyBtnTitleColor();
        }

        /// <summary>
        /// Re-truncates at the current Width immediately. If Width is still 0 before the first
        /// layout, the next measure pass truncates again once a real width arrives.
        /// </summary>
        public void SetPreviewMaxLines(int maxLines)
        {
            if (maxLines < 1)
            {
                throw new ArgumentOutOfRangeException($"{maxLines} cannot be less than 1");
            }

            previewMaxLines = maxLines;
            UpdatePreview(Width);
            UpdateItemsVisibility();
        }

        /// <summary>
        /// Stops any running animation and clears animatedH so measuring uses real heights again.
        /// ResetItemAttrs restores the alpha and clickability that UpdateAnimated changes, and
        /// RequestLayout triggers a fresh measure.
        /// </summary>
        public void SetText(string text)
        {
            ClearAnimation();
            animatedH = null;

            if (fullText != text)
            {
                expanded = false;
            }
            fullText = text;
            ClearSelection();
            UpdatePreview(Width);
            fullTextView.Text = text;
            UpdateItemsVisibility();
            ResetItemAttrs();
            RequestLayout();
        }

        /// <summary>
        /// Text views are selectable so their text can be copied. ClearSelection later clears focus
        /// from the full text view when the state changes.
        /// </summary>
        private TextView CreateTextView()
        {
            var textView = new TextView(Context);
            textView.SetTextIsSelectable(true);
            return textView;
        }

        /// <summary>
        /// Buttons look like inline links. Zero minimum sizes let them wrap the short title, and
        /// the background is transparent. The 10 dp padding enlarges only the touch area, and
        /// MeasureAndLayout subtracts it back out when aligning the title with the text.
        /// </summary>
        private Button CreateButton()
        {
            var paddingInPx = DpToPxInt(10);

            var button = new Button(Context);
            button.SetMinWidth(0);
            button.SetMinimumWidth(0);
            button.SetMinHeight(0);
            button.SetMinimumHeight(0);
            button.SetBackgroundColor(Color.Transparent);
            ViewUtil.SetPadding(button, paddingInPx);
            button.SetAllCaps(false);
            return button;
        }

        private void ApplyAttributes()
        {
            ApplyFont();
            ApplyTextSize();
            ApplyTextColor();
            ApplyBtnTitleColor();
        }

        private void ApplyFont()
        {
            // Buttons are TextViews too, so their titles share the body text's font and size. This
            // keeps the inline placement measured from the text consistent.
            TextView[] textViews = { previewTextView, fullTextView, expandButton, collapseButton };
            foreach (var textView in textViews)
            {
                textView.SetTypeface(font, TypefaceStyle.Normal);
            }
        }

        private void ApplyTextSize()
        {
            TextView[] textViews = { previewTextView, fullTextView, expandButton, collapseButton };
            foreach (var textView in textViews)
            {
                textView.SetTextSize(ComplexUnitType.Sp, textSizeInSp);
            }
        }

        private void ApplyTextColor()
        {
            TextView[] textViews = { previewTextView, fullTextView };
            foreach (var textView in textViews)
            {
                textView.SetTextColor(textColor);
            }
        }

        private void ApplyBtnTitleColor()
        {
            Button[] textViews = { expandButton, collapseButton };
            foreach (var textView in textViews)
            {
                textView.SetTextColor(btnTitleColor);
            }
        }

        /// <summary>
        /// Null or empty text gives no preview and no truncation. When truncation is reported, the
        /// code expects the returned text to end with sideText and cuts that many characters off.
        /// The preview therefore stops where MeasureAndLayout later places the expand button.
        /// </summary>
        private void UpdatePreview(int width)
        {
            if (string.IsNullOrEmpty(fullText))
            {
                truncated = false;
                previewTextView.Text = null;
            }
            else
            {
                var sideText = $"{whitespace}{expandBtnTitle}";
                truncated = Truncater.TruncateText(fullText, previewTextView.Paint, previewTextView.LineHeight, sideText, width, previewMaxLines, out var previewText);
                if (truncated)
                {
                    previewText = previewText.Substring(0, previewText.Length - sideText.Length);
                }
                previewTextView.Text = previewText;
            }
            previewWidth = width;
        }

        private void ClearSelection()
        {
            fullTextView.ClearFocus();
        }

        /// <summary>
        /// Outside animations, the preview and expand button show only while collapsed and
        /// truncated, and the collapse button only while expanded and truncated. The full text view
        /// shows in every other case, including short text that needed no truncation.
        /// </summary>
        private void UpdateItemsVisibility()
        {
            var isPreviewVisible = !expanded && truncated;
            ViewUtil.SetVisibility(previewTextView, isPreviewVisible);

            var isFullTextVisible = !isPreviewVisible;
            ViewUtil.SetVisibility(fullTextView, isFullTextVisible);

            var isExpandBtnVisible = !expanded && truncated;
            ViewUtil.SetVisibility(expandButton, isExpandBtnVisible);

            var isCollapseBtnVisible = expanded && truncated;
            ViewUtil.SetVisibility(collapseButton, isCollapseBtnVisible);
        }

        /// <summary>
        /// Rebuilds the text's layout at the given width, using the view's paint, line spacing and
        /// font padding, to find where the last line ends. It returns that line's right edge,
        /// rounded up, and its bottom, or (0, 0) for empty text.
        /// </summary>
        private Point GetTextEndPoint(TextView tv, int width)
        {
            if (string.IsNullOrEmpty(tv.Text))
            {
                return new Point();
            }
            var builder = StaticLayout.Builder.Obtain(tv.Text, 0, tv.Text.Length, tv.Paint, width);
            using (var layout = builder
                .SetAlignment(Android.Text.Layout.Alignment.AlignNormal)
                .SetLineSpacing(tv.LineSpacingExtra, tv.LineSpacingMultiplier)
                .SetIncludePad(tv.IncludeFontPadding)
                .Build())
            {
                var lastLineIndex = layout.LineCount - 1;
                var x = (int)Math.Ceiling(layout.GetLineRight(lastLineIndex));
                var y = layout.GetLineBottom(lastLineIndex);
                return new Point(x, y);
            }
        }

        /// <summary>
        /// Starts from the current Height and ends at the height stored by the last measure, so a
        /// completed layout is needed. All four children are shown, and buttons become unclickable
        /// so no second toggle starts mid-animation. When expanding, preview and expand button fade
        /// from 1 to 0 while full text and collapse button fade from 0 to 1; collapsing reverses
        /// this.
        /// </summary>
        private void UpdateAnimated()
        {
            var startH = Height;
            var endH = expanded ? expandedH : collapsedH;
            animatedH = startH;

            IntEvaluator intEvaluator = new IntEvaluator();
            FloatEvaluator floatEvaluator = new FloatEvaluator();

            expandButton.Clickable = false;
            collapseButton.Clickable = false;

            float expandEndAlpha = expanded ? 1 : 0;
            var collapseStartAlpha = expandEndAlpha;

            float expandStartAlpha = !expanded ? 1 : 0;
            var collapseEndAlpha = expandStartAlpha;

            previewTextView.Alpha = expandButton.Alpha = collapseStartAlpha;
            fullTextView.Alpha = collapseButton.Alpha = expandStartAlpha;

            TextView[] items = { previewTextView, fullTextView, expandButton, collapseButton };
            foreach (var item in items)
            {
                ViewUtil.SetVisibility(item, true);
            }

            bool animEnded = false;
            // Each frame sets the alphas and animatedH, then RequestLayout makes MeasureAndLayout
            // return the interpolated height. The animEnded flag ignores frames arriving after the
            // end.
            var anim = new LinearAnimation(fraction =>
            {
                if (animEnded)
                {
                    return;
                }
                previewTextView.Alpha = expandButton.Alpha = (float)floatEvaluator.Evaluate(fraction, collapseStartAlpha, collapseEndAlpha);
                fullTextView.Alpha = collapseButton.Alpha = (float)floatEvaluator.Evaluate(fraction, expandStartAlpha, expandEndAlpha);
                animatedH = (int)intEvaluator.Evaluate(fraction, startH, endH);

                RequestLayout();
            })
            {
                Duration = 300
            };
            // Clearing animatedH lets the panel return to its measured height for the new state.
            // Visibility and full alpha are restored only after the fade finishes.
            anim.AnimationEnd += (a, b) =>
            {
                animEnded = true;
                animatedH = null;
                UpdateItemsVisibility();
                ResetItemAttrs();
            };
            StartAnimation(anim);
        }

        private void ResetItemAttrs()
        {
            expandButton.Clickable = true;
            collapseButton.Clickable = true;
            previewTextView.Alpha = expandButton.Alpha = fullTextView.Alpha = collapseButton.Alpha = 1;
        }

        /// <summary>
        /// Setting expanded before UpdateAnimated decides the target height and the fade direction.
        /// </summary>
        private void ExpandButton_Click(object sender, EventArgs e)
        {
            expanded = true;
            ClearSelection();
            UpdateAnimated();
        }

        private void CollapseButton_Click(object sender, EventArgs e)
        {
            expanded = false;
            ClearSelection();
            UpdateAnimated();
        }
    }
}
