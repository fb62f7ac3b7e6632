/*
 * Shows a tappable single-line content value with an optional title, an edit or clear button and a
 * warning row, and lays it out by hand. Initialize builds the child views once. MeasureAndLayout
 * runs the same steps twice: a measure pass with needLayout false, then a layout pass that places
 * children using the measured sizes kept from the first pass. Setting Content or ContentFormatted
 * refreshes the button icon. The button either clears the content and raises Clear, or raises
 * Edit. Subclasses can replace the content block by overriding MeasureAndLayoutContent.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Widget;
using PhoneBook.Core;
using PhoneBook.Droid.Utility;
using PhoneBook.Droid;

namespace PhoneBook.Droid
{
    public class DecisionContentField : BaseDecisionField
    {
        /// <summary>
        /// Raised by a tap on the field while Editable, or by the button when it is not acting as a
        /// clear button.
        /// </summary>
        public event EventHandler Edit;
        /// <summary>
        /// Raised after the button has emptied the content.
        /// </summary>
        public event EventHandler Clear;
        
        public DecisionContentField(Context context) : base(context)
        {
        }

        public DecisionContentField(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DecisionContentField(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public DecisionContentField(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected DecisionContentField(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string Content
        {
            get => ContentTextView.Text;
            set
            {
                ContentTextView.Text = value;
                UpdateButtonImage();
            }
        }
        
        public Java.Lang.ICharSequence ContentFormatted 
        { 
            get => ContentTextView.TextFormatted; 
            set
            {
                ContentTextView.TextFormatted = value;
                UpdateButtonImage();
            } 
        }

        /// <summary>
        /// This is a plain auto-property, so changing it does not refresh the button icon. The icon
        /// is recomputed only when Content or ContentFormatted is set, or after a clear.
        /// </summary>
        public bool CanClearEditableContent { get; set; }

        public bool IsContentBold
        {
            // This is set-only and switches between the bold and the regular font. Initialize
            // starts the content bold.
            set => ContentTextView.SetTypeface(value ? Font.Bold : Font.Regular, TypefaceStyle.Normal);
        }

        protected TextView ContentTextView { get; private set; }

        protected ImageView WarningImageView { get; private set; }

        protected TextView WarningTextView { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();

            // Ellipsis at the end together with single-line mode keeps long content to one row
            // ending in an ellipsis.
            ContentTextView = new TextView(Context)
            {
                Ellipsize = TextUtils.TruncateAt.End
            };
            ContentTextView.SetSingleLine(true);
            ContentTextView.SetIncludeFontPadding(false);
            ContentTextView.SetTextSize(Android.Util.ComplexUnitType.Sp, 17);
            ContentTextView.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            ContentTextView.SetTextColor(GetColor(Resource.Color.black_color));
            AddView(ContentTextView);
            
            WarningImageView = new ImageView(Context);
            // Both warning views start hidden. SetWarning and ClearWarning toggle them together
            // through UpdateWarning.
            WarningImageView.SetVisibility(false);
            WarningImageView.SetImageResource(Resource.Drawable.icon_warning);
            AddView(WarningImageView);

            WarningTextView = new TextView(Context)
            {
                Ellipsize = TextUtils.TruncateAt.End
            };
            WarningTextView.SetVisibility(false);
            WarningTextView.SetIncludeFontPadding(false);
            WarningTextView.SetTextSize(Android.Util.ComplexUnitType.Sp, 13);
            WarningTextView.SetTypeface(Font.Regular, TypefaceStyle.Normal);
            WarningTextView.SetTextColor(GetColor(Resource.Color.error_color));
            AddView(WarningTextView);

            // Runs while CanClearEditableContent still has its default false, so the field always
            // starts with the edit icon.
            UpdateButtonImage();

            this.Clickable = true;
            this.Click += DecisionContentField_Click;
        }

        /// <summary>
        /// In the layout pass EditButton is not measured again, so the measure pass must run first
        /// for its MeasuredWidth to be valid. Example: width 400 with InnerOffsetHorizontal 16
        /// gives w = 368. With EditButtonMarginLeft 8, a button 48 wide and right padding 12, textW
        /// = 368 - (8 + 48 - 12) = 324.
        /// </summary>
        protected override Android.Util.Size MeasureAndLayout(Android.Util.Size size, bool needLayout)
        {
            var width = size.Width;
            var w = width - (InnerOffsetHorizontal * 2);

            var y = VerticalOffset;
            var editButtonVisible = EditButton.IsVisible();
            if (editButtonVisible && !needLayout)
            {
                EditButton.Measure();
            }
            // Remembers the top of the text block so the button can be placed relative to the full
            // title-plus-content span.
            int lineY = y;
            var textW = w;
            if (editButtonVisible)
            {
                textW -= EditButtonMarginLeft + EditButton.MeasuredWidth - EditButton.PaddingRight;
            }
            if (TitleView.IsVisible())
            {
                if (needLayout)
                {
                    TitleView.Layout(InnerOffsetHorizontal, y);
                }
                else
                {
                    TitleView.Measure(textW);
                }
                y += TitleView.MeasuredHeight;
            }
            MeasureAndLayoutContent(textW, needLayout, ref y);
            if (editButtonVisible && needLayout)
            {
                // The right padding is added back so the button's padded area reaches into the
                // side margin. Example: 400 - 48 + 12 - 16 = 348, so the button covers 348 to 396
                // and its drawn part ends at 384, which is 400 - 16.
                EditButton.Layout(width - EditButton.MeasuredWidth + EditButton.PaddingRight - InnerOffsetHorizontal, lineY + (y - lineY - EditButton.MeasuredWidth) / 2);
            }
            if (WarningTextView.IsVisible())
            {
                // A gap of size_8 separates the warning row from the content. The icon sits at the
                // left edge and the text starts size_7 after it.
                y += GetDimensionInt(Resource.Dimension.size_8);
                var offset = GetDimensionInt(Resource.Dimension.size_7);
                if (needLayout)
                {
                    WarningImageView.Layout(InnerOffsetHorizontal, y);
                }
                else
                {
                    WarningImageView.Measure(0, 0);
                }
                if (needLayout)
                {
                    WarningTextView.Layout(InnerOffsetHorizontal + WarningImageView.MeasuredWidth + offset, y);
                }
                else
                {
                    WarningTextView.Measure(w - WarningImageView.MeasuredWidth - offset);
                }
                // The row is as tall as the taller of the icon and the text, so neither is
                // clipped.
                y += Math.Max(WarningImageView.MeasuredHeight, WarningTextView.MeasuredHeight);
            }
            y += VerticalOffset;
            if (needLayout)
            {
                // The separator is placed inside the final VerticalOffset band, ending exactly at
                // the returned height.
                Separator.Layout(InnerOffsetHorizontal, y - Separator.MeasuredHeight);
            }
            else
            {
                Separator.Measure(w);
            }
            return new Android.Util.Size(width, y);
        }

        protected override void OnEditButtonClick()
        {
            // The button acts as a clear button only when clearing is allowed and there is
            // something to clear. Otherwise it asks for editing. The same test chooses the icon in
            // UpdateButtonImage.
            if (CanClearEditableContent && !string.IsNullOrEmpty(Content))
            {
                Content = string.Empty;
                RaiseClearEvent();
                // Runs after the Clear handlers so the icon reflects any CanClearEditableContent
                // change they made.
                UpdateButtonImage();
            }
            else
            {
                RaiseEditEvent();
            }
        }

        public void SetWarning(int textResId)
        {
            WarningTextView.SetText(textResId);
            UpdateWarning();
        }

        public void ClearWarning()
        {
            WarningTextView.Text = string.Empty;
            UpdateWarning();
        }

        /// <summary>
        /// True exactly when the warning text is non-empty, because UpdateWarning ties visibility
        /// to that text.
        /// </summary>
        public bool HasWarning => WarningTextView.IsVisible();

        /// <summary>
        /// Overrides must advance y by the same amount in both passes. Otherwise the layout pass
        /// would place the edit button, warning and separator at positions that differ from the
        /// measured height.
        /// </summary>
        protected virtual void MeasureAndLayoutContent(int textW, bool needLayout, ref int y)
        {
            if (needLayout)
            {
                ContentTextView.Layout(InnerOffsetHorizontal, y);
            }
            else
            {
                ContentTextView.Measure(textW);
            }
            y += ContentTextView.MeasuredHeight;
        }

        private void UpdateButtonImage()
        {
            if (CanClearEditableContent && !string.IsNullOrEmpty(Content))
            {
                ((ImageView)EditButton).SetImageResource(Resource.Drawable.ic_clear);
            }
            else
            {
                ((ImageView)EditButton).SetImageResource(Resource.Drawable.ic_edit_gray);
            }
        }

        private void UpdateWarning()
        {
            var visible = !string.IsNullOrEmpty(WarningTextView.Text);
            WarningImageView.SetVisibility(visible);
            WarningTextView.SetVisibility(visible);
        }

        private void RaiseEditEvent()
        {
            Edit?.Invoke(this, EventArgs.Empty);
        }

        private void RaiseClearEvent()
        {
            Clear?.Invoke(this, EventArgs.Empty);
        }
        
        public void SetHint(string hint)
        {
            // The colour and typeface spans cover the whole hint. This lets the hint show in the
            // regular font and hint colour while real content stays bold.
            var spannableString = new SpannableStringBuilder(hint);
            var styles = new List<Java.Lang.Object>
            {
                new ForegroundColorSpan(GetColor(Resource.Color.decision_field_hint_color)),
                new CustomTypefaceSpan(Font.Regular)
            };
            foreach (var style in styles)
            {
                spannableString.SetSpan(style, 0, spannableString.Length(), SpanTypes.ExclusiveExclusive);
            }
            ContentTextView.HintFormatted = spannableString;
        }

        public void SetContentSingleLine(bool singleLine)
        {
            ContentTextView.SetSingleLine(singleLine);
        }

        /// <summary>
        /// The whole view is clickable, but a tap only requests editing while the base Editable
        /// flag is set.
        /// </summary>
        private void DecisionContentField_Click(object sender, EventArgs e)
        {
            if (Editable)
            {
                RaiseEditEvent();
            }
        }
    }
}
