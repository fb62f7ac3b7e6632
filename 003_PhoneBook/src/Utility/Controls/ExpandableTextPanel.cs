/*
 * A view group that shows text either as a truncated preview with an inline expand button or in
 * full with an inline collapse button, and animates between the two. Initialize builds two text
 * views and two buttons. MeasureAndLayout, called by the base class, re-truncates the preview
 * whenever the width changes, measures both text views, records collapsedH and expandedH, and
 * places each button just after the last line of its text. A button click flips IsExpanded and
 * runs UpdateAnimated, which feeds animatedH back into MeasureAndLayout on every frame until the
 * animation ends. Setters that affect how text wraps either zero previewWidth, so the next measure
 * pass re-truncates, or rebuild the preview at once when a width is known.
 */
using System;
using System.Runtime.CompilerServices;

using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using AView = Android.Views.View;

using Utility.Core.Droid.Utility;
using Animation = Android.Views.Animations.Animation;

namespace Utility.Controls {
    public class ExpandableTextPanel: BaseViewGroup {
        /// <summary>
        /// Set by the click handlers and by SetText; when the text is not truncated the full text
        /// shows whatever this value is.
        /// </summary>
        public bool IsExpanded { get; private set; } = false;

        bool selectable = true;
        TextView previewTextView;
        TextView fullTextView;
        Button expandButton;
        Button collapseButton;
        Typeface font;
        Typeface btnFont;
        int textSizeInSp;
        Color textColor;
        Color btnTitleColor;
        int previewMaxLines;

        /// <summary>
        /// Whether the last truncation cut the text; both buttons stay hidden while it is false.
        /// </summary>
        bool truncated;
        /// <summary>
        /// collapsedH and expandedH are recomputed on every full measure pass and serve as the
        /// animation's end heights.
        /// </summary>
        int collapsedH;
        int expandedH;
        /// <summary>
        /// Non-null only while an animation runs; MeasureAndLayout then reports this height instead
        /// of measuring the children.
        /// </summary>
        int? animatedH;

        /// <summary>
        /// Width the preview was last truncated for; zero forces a fresh truncation on the next
        /// measure pass.
        /// </summary>
        int previewWidth;

        /// <summary>
        /// Raised after each button click, once the animation has been started.
        /// </summary>
        public event EventHandler StateChanged;

        public ExpandableTextPanel(Context context): base(context) { }
        public ExpandableTextPanel(Context context, IAttributeSet attrs): base(context, attrs) { }
        public ExpandableTextPanel(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        { }
        public ExpandableTextPanel(Context context, IAttributeSet attrs,
            int defStyleAttr, int defStyleRes): base(context, attrs, defStyleAttr, defStyleRes)
        { }
        protected ExpandableTextPanel(IntPtr javaReference, JniHandleOwnership transfer): base(javaReference, transfer) { }

        TextView CreateTextView() {
            var tv = new TextView(Context);
            return tv;
        }

        /// <summary>
        /// Builds a borderless button whose size comes only from its text and a 10 dp padding;
        /// minimum sizes and font padding are zeroed so the title can sit inside a line of text.
        /// </summary>
        Button CreateButton() {
            int btnPadding = DpToPxInt(10);

            var btn = new Button(Context);
            btn.SetMinWidth(0);
            btn.SetMinimumWidth(0);
            btn.SetMinHeight(0);
            btn.SetMinimumHeight(0);
            btn.SetBackgroundColor(Color.Transparent);
            btn.SetPadding(btnPadding);
            btn.SetAllCaps(false);
            btn.SetIncludeFontPadding(false);
            return btn;
        }

        /// <summary>
        /// Pushes every stored attribute to the child views; Initialize calls it only after all
        /// four children exist, because each Apply method touches them.
        /// </summary>
        void ApplyAttributes() {
            ApplyFontToText();
            ApplyFontToBtn();
            ApplyTextSize();
            ApplyTextColor();
            ApplyBtnTitleColor();
            ApplySelectable();
        }

        void ApplyFontToText() {
            var tvs = new TextView[] { previewTextView, fullTextView };
            foreach (var tv in tvs) {
                tv.SetTypeface(font, TypefaceStyle.Normal);
            }
        }

        /// <summary>
        /// Buttons use btnFont when one was set and fall back to the text font otherwise.
        /// </summary>
        void ApplyFontToBtn() {
            var tf = btnFont ?? font;

            var fabrs = new Button[] { expandButton, collapseButton };
            foreach (var b in fabrs) {
                b.SetTypeface(tf, TypefaceStyle.Normal);
            }
        }

        /// <summary>
        /// Buttons share the text size because their titles are placed inline with the text.
        /// </summary>
        void ApplyTextSize() {
            var tvs = new TextView[] { previewTextView, fullTextView, expandButton, collapseButton };
            foreach (var tv in tvs) {
                tv.SetTextSize(ComplexUnitType.Sp, textSizeInSp);
            }
        }

        void ApplyTextColor() {
            var tvs = new TextView[] { previewTextView, fullTextView };
            foreach (var tv in tvs) {
                tv.SetTextColor(textColor);
            }
        }

        void ApplyBtnTitleColor() {
            var tbs = new Button[] { expandButton, collapseButton };
            foreach (var tb in tbs) {
                tb.SetTextColor(btnTitleColor);
            }
        }

        void ApplySelectable() {
            var tvs = new TextView[] { previewTextView, fullTextView };
            foreach (var tv in tvs) {
                tv.SetTextIsSelectable(selectable);
            }
        }

        #region Layout

        void UpdatePreview(int width) {
            var text = fullTextView.TextFormatted;
            // With no text there is nothing to cut, so the preview is cleared and truncated is
            // false, which hides both buttons.
            if (text is null) {
                truncated = false;
                previewTextView.Text = null;
            }
            else {
                int btnGap = GetBtnGap();
                // The title is measured with the button's own paint, so title and font changes
                // alter the space kept for it.
                int expandButtonTitleWidth = (int)Math.Round(expandButton.Paint.MeasureText(expandButton.Text));
                // The gap plus the title width is passed along with the width and the line limit;
                // the expand button is later placed at the last preview line's right edge plus
                // that same gap.
                truncated = TextTruncater.TruncateText(text, previewTextView.Paint, width,
                    previewMaxLines, btnGap + expandButtonTitleWidth, out var truncatedText);
                previewTextView.TextFormatted = truncatedText;
            }
            // Recorded even for null text, so MeasureAndLayout skips truncation until the width
            // changes again.
            previewWidth = width;
        }

        void ClearSelection() {
            fullTextView.ClearFocus();
        }

        /// <summary>
        /// Preview and full text are mutually exclusive: the preview appears only when collapsed
        /// and truncated, otherwise the full text shows. With untruncated text neither button
        /// appears.
        /// </summary>
        void UpdateItemsVisibility() {
            bool showPreview = !IsExpanded && truncated;
            previewTextView.SetVisibility(showPreview);
            bool showFull = !showPreview;
            fullTextView.SetVisibility(showFull);

            bool showExpandBtn = !IsExpanded && truncated;
            expandButton.SetVisibility(showExpandBtn);
            bool showCollapseBtn = IsExpanded && truncated;
            collapseButton.SetVisibility(showCollapseBtn);
        }

        /// <summary>
        /// Rebuilds the text's layout at the given width to get the last line's horizontal extent
        /// and vertical band, in the layout's own coordinates.
        /// </summary>
        Rect GetLastLineRect(TextView tv, int width) {
            var sl = GetStaticLayout(tv, width);
            int line = sl.LineCount - 1;
            var rect = new Rect() {
                Left = (int)Math.Round(sl.GetLineLeft(line)),
                Top = sl.GetLineTop(line),
                Right = (int)Math.Round(sl.GetLineRight(line)),
                Bottom = sl.GetLineBottom(line),
            };
            return rect;
        }

        /// <summary>
        /// Must run after IsExpanded has been flipped, because the target height and the fade
        /// directions are read from it.
        /// </summary>
        void UpdateAnimated() {
            int startH = Height;
            // Example: Height 120 and expandedH 300 on expand; halfway through the animation,
            // animatedH is 210.
            int endH = IsExpanded ? expandedH : collapsedH;

            //Add animated flag for applying animatedH in OnMeasured
            //and to prevent needless animation
            animatedH = startH;

            var heightCalculator = new IntEvaluator();
            var alphaCalculator = new FloatEvaluator();
            // Both buttons stay unclickable until AnimationEnd, so taps during the animation do
            // nothing.
            expandButton.Clickable = collapseButton.Clickable = false;
            // On expand, the preview and the expand button fade from 1 to 0 while the full text
            // and the collapse button fade from 0 to 1; on collapse the directions swap.
            float expandEndAlpha, collapseStartAlpha = expandEndAlpha = IsExpanded ? 1 : 0;
            float expandStartAlpha, collapseEndAlpha = expandStartAlpha = IsExpanded ? 0 : 1;
            previewTextView.Alpha = expandButton.Alpha = collapseStartAlpha;
            fullTextView.Alpha = collapseButton.Alpha = expandStartAlpha;
            // All four children are shown during the fade; UpdateItemsVisibility restores the
            // final set when the animation ends.
            var aviews = new TextView[] { previewTextView, fullTextView, expandButton, collapseButton };
            foreach (var view in aviews) {
                view.SetVisibility(true);
            }

            bool animEnded = false;
            var ani = new LinearAnimation(fraction => {
                // Once the end handler has run, later frames change nothing, so animatedH stays
                // null.
                if (animEnded) return;
                float alpha = (float)alphaCalculator.Evaluate(fraction, collapseStartAlpha, collapseEndAlpha);
                previewTextView.Alpha = expandButton.Alpha = alpha;
                alpha = (float)alphaCalculator.Evaluate(fraction, expandStartAlpha, expandEndAlpha);
                fullTextView.Alpha = collapseButton.Alpha = alpha;
                animatedH = (int)heightCalculator.Evaluate(fraction, startH, endH);
                // Requesting layout on each frame makes MeasureAndLayout report the new animatedH.
                RequestLayout();
            });
            ani.Duration = 300L;
            // Clearing animatedH returns measuring to the real heights; visibility, alpha and
            // clickability are then reset for the new state.
            ani.AnimationEnd += (a, b) => {
                animEnded = true;
                animatedH = null;
                UpdateItemsVisibility();
                ResetItemAttrs();
            };
            StartAnimation(ani);
        }

        void ResetItemAttrs() {
            expandButton.Clickable = collapseButton.Clickable = true;
            previewTextView.Alpha = expandButton.Alpha
                = fullTextView.Alpha = collapseButton.Alpha = 1f;
        }

        /// <summary>
        /// Animation that hands each frame's interpolated time, from 0 to 1, to a delegate instead
        /// of transforming the view itself.
        /// </summary>
        class LinearAnimation: Animation {
            readonly Action<float> transformationDelegate;

            public LinearAnimation(Action<float> transformationDelegate) {
                this.transformationDelegate = transformationDelegate;
            }

            protected override void ApplyTransformation(float interpolatedTime, Transformation t) {
                this.transformationDelegate?.Invoke(interpolatedTime);
            }
        }

        /// <summary>
        /// The gap between text and button equals the width of one space in the preview's paint,
        /// rounded to whole pixels.
        /// </summary>
        int GetBtnGap() {
            float gapL = previewTextView.Paint.MeasureText(" ");
            int gap = (int)Math.Round(gapL);
            return gap;
        }

        /// <summary>
        /// Lays out the text view's current text as the view would at the given width; API 23 and
        /// later use the builder, earlier versions use the constructor with the same spacing and
        /// padding values.
        /// </summary>
        static StaticLayout GetStaticLayout(TextView tv, int width) {
            StaticLayout sl;
            if ((int)Build.VERSION.SdkInt >= 23) {
                sl = StaticLayout.Builder
                    .Obtain(tv.TextFormatted, 0, tv.Text.Length, tv.Paint, width)
                    .SetAlignment(Android.Text.Layout.Alignment.AlignNormal)
                    .SetLineSpacing(tv.LineSpacingExtra, tv.LineSpacingMultiplier)
                    .SetIncludePad(tv.IncludeFontPadding)
                    .Build();
            }
            else {
                sl = new StaticLayout(tv.TextFormatted, tv.Paint, width, Android.Text.Layout.Alignment.AlignNormal,
                    tv.LineSpacingMultiplier, tv.LineSpacingExtra, tv.IncludeFontPadding);
            }
            return sl;
        }

        #endregion
        #region base.sample

        /// <summary>
        /// Children are added texts first and buttons last, so the buttons draw above the text.
        /// </summary>
        protected override void Initialize() {
            base.Initialize();

            previewTextView = CreateTextView();
            AddView(previewTextView);

            fullTextView = CreateTextView();
            AddView(fullTextView);

            expandButton = CreateButton();
            expandButton.Text = "[…]";
            expandButton.Click += this.ExpandButton_Click;
            AddView(expandButton);

            collapseButton = CreateButton();
            collapseButton.Text = "[скрыть]";
            collapseButton.Click += this.CollapseButton_Click;
            AddView(collapseButton);

            // The text font starts as the text view's default typeface; the other defaults are 15
            // sp, black text, blue titles and a four-line preview.
            font = previewTextView.Typeface;
            textSizeInSp = 15;
            textColor = Color.Black;
            btnTitleColor = Color.Blue;
            previewMaxLines = 4;

            ApplyAttributes();
            // Visibility is set before the first measure so the children match the initial state.
            UpdateItemsVisibility();
        }

        /// <summary>
        /// Called by the base class for both passes: with needLayout false it measures the
        /// children, with needLayout true it positions them; in both cases it returns the panel's
        /// size.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout) {
            int width = size.Width;
            // Re-truncates only when the width differs from the one used last time.
            if (previewWidth != width) {
                UpdatePreview(width);
                UpdateItemsVisibility();
            }

            // While an animation runs, the height comes from the animation and the children are
            // neither measured nor moved.
            if (animatedH.HasValue) {
                return new Size(width, animatedH.Value);
            }

            int btnGap = GetBtnGap();

            if (!needLayout) {
                previewTextView.Measure(width);
                expandButton.Measure();

                fullTextView.Measure(width);
                collapseButton.Measure();
            }
            // The collapsed height is the preview's height alone, because the expand button sits
            // inside the preview's last line.
            collapsedH = previewTextView.MeasuredHeight;

            if (needLayout) {
                previewTextView.Layout(0, 0);
                fullTextView.Layout(0, 0);

                if (truncated) {
                    var btnLLine = GetLastLineRect(previewTextView, width);

                    //VerticalPadding on all sides
                    int btnHPaddings = expandButton.MeasuredHeight - expandButton.PaddingTop - expandButton.PaddingBottom;
                    // Subtracting the left padding makes the button's title, not its padded box,
                    // start one gap after the text.
                    int btnLeft = btnLLine.Right + btnGap - expandButton.PaddingLeft;
                    // Centers the title's content height on the line. Example: a line with top 60
                    // and height 20, and a button measured at 40 with 10 px top and bottom
                    // padding, give a content height of 20, so btnTop = 60 + 0 - 10 = 50.
                    int btnTop = btnLLine.Top + (btnLLine.Height() - btnHPaddings) / 2 - expandButton.PaddingTop;
                    expandButton.Layout(btnLeft, btnTop);
                }
            }

            expandedH = fullTextView.MeasuredHeight;

            // The collapse button's position is computed even when only measuring, because it can
            // add to expandedH.
            if (truncated) {
                var btnLline = GetLastLineRect(fullTextView, width);

                //VerticalPadding on all sides
                int btnVPaddings = collapseButton.MeasuredHeight - collapseButton.PaddingTop - collapseButton.PaddingBottom;
                int btnLeft = btnLline.Right + btnGap - collapseButton.PaddingLeft;
                int btnTop = btnLline.Top + (btnLline.Height() - btnVPaddings) / 2 - collapseButton.PaddingTop;
                // Example: width 300, last line ending at 250, gap 4, left and right padding 10
                // and measured width 80 give btnLeft 244; since 244 + 80 - 10 = 314 exceeds 300,
                // the button moves to its own row.
                if (btnLeft + collapseButton.MeasuredWidth - collapseButton.PaddingRight > width) {
                    //Button cannot be placed in the last line
                    btnLeft = -collapseButton.PaddingLeft;
                    btnTop = expandedH - collapseButton.PaddingTop;
                    // The extra row adds the button's content height to expandedH, so both the
                    // animation and the final size include it.
                    expandedH += btnVPaddings;
                }

                if (needLayout) {
                    collapseButton.Layout(btnLeft, btnTop);
                }
            }

            // Untruncated text always uses the full text's height, whatever IsExpanded says.
            int height = IsExpanded || !truncated ? expandedH : collapsedH;
            return new Size(width, height);
        }
        #endregion

        #region Properties & methods

        /// <summary>
        /// Zeroing previewWidth makes the next measure pass re-truncate with the new glyph widths;
        /// the buttons follow this font only while no button font is set.
        /// </summary>
        public void SetFont(Typeface font) {
            this.font = font;
            previewWidth = 0;
            ApplyFontToText();
            if (this.btnFont is null) {
                ApplyFontToBtn();
            }
        }

        public void SetBtnFont(Typeface btnFont) {
            this.btnFont = btnFont;
            previewWidth = 0;
            ApplyFontToBtn();
        }

        /// <summary>
        /// Also requests layout, since the sizes of both the text and the buttons change.
        /// </summary>
        public void SetTextSize(int textSizeInSp) {
            this.textSizeInSp = textSizeInSp;
            previewWidth = 0;
            ApplyTextSize();
            RequestLayout();
        }

        public void SetTextColor(Color textColor) {
            this.textColor = textColor;
            ApplyTextColor();
        }

        public void SetBtnTitleColor(Color btnTitleColor) {
            this.btnTitleColor = btnTitleColor;
            ApplyBtnTitleColor();
        }

        /// <summary>
        /// Values below 1 are rejected. With a known width the preview is rebuilt here, because
        /// previewWidth already equals Width and the measure pass would skip it.
        /// </summary>
        public void SetPreviewMaxLines(int maxLines) {
            if (maxLines < 1) {
                throw new ArgumentOutOfRangeException($"{maxLines} cannot be less than 1");
            }
            previewMaxLines = maxLines;
            if (Width > 0) {
                UpdatePreview(Width);
                UpdateItemsVisibility();
            }
        }

        /// <summary>
        /// The expand title's width is part of the truncation, so the preview is rebuilt.
        /// </summary>
        public void SetExpandBtnTitle(string title) {
            expandButton.Text = title;
            if (Width > 0) {
                UpdatePreview(Width);
            }
        }

        public void SetCollapseBtnTitle(string title) {
            collapseButton.Text = title;
            if (Width > 0) {
                UpdatePreview(Width);
            }
        }

        public void SetTextIsSelectable(bool selectable = true) {
            this.selectable = selectable;
            ApplySelectable();
        }

        /// <summary>
        /// Cancels any running animation and its effects before swapping the text, so the new text
        /// starts at its real height in the requested state.
        /// </summary>
        public void SetText(string text, bool expanded = false) {
            ClearSelection();
            this.ClearAnimation();
            ResetItemAttrs();
            animatedH = null;

            IsExpanded = expanded;
            fullTextView.Text = text;
            // With a known width the preview must be rebuilt here, because MeasureAndLayout
            // re-truncates only when the width changes; with zero width this is left to the
            // measure pass.
            if (Width > 0) {
                UpdatePreview(Width);
                UpdateItemsVisibility();
                RequestLayout();
            }
        }

        /// <summary>
        /// Same steps as the string overload, but the formatted text keeps its spans.
        /// </summary>
        public void SetText(Java.Lang.ICharSequence text, bool expanded = false) {
            ClearSelection();
            this.ClearAnimation();
            ResetItemAttrs();
            animatedH = null;

            IsExpanded = expanded;
            fullTextView.TextFormatted = text;
            if (Width > 0) {
                UpdatePreview(Width);
                UpdateItemsVisibility();
                RequestLayout();
            }
        }

        /// <summary>
        /// IsExpanded is set before UpdateAnimated, which reads it to pick the target height and
        /// the fade direction.
        /// </summary>
        void ExpandButton_Click(object sender, EventArgs e) {
            IsExpanded = true;
            ClearSelection();
            UpdateAnimated();
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        void CollapseButton_Click(object sender, EventArgs e) {
            IsExpanded = false;
            ClearSelection();
            UpdateAnimated();
            StateChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion
    }
}
