/*
 * Wraps a single-line EditText in a decision-field row with an optional title, an edit button and
 * a bottom separator. Initialize creates the EditText and wires its text, after-text and focus
 * events. Typed text is forwarded through TextChanged, and gaining focus raises EditingDidBegin.
 * Every styling span in the listed kinds is stripped after each change, so pasted rich text stays
 * plain. MeasureAndLayout uses the same two-pass measure-then-layout scheme as the other decision
 * fields.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using PhoneBook.Droid;
using PhoneBook.Droid.Utility;
using Font = PhoneBook.Droid.Font;

namespace PhoneBook.Droid
{
    public class DecisionInputField : BaseDecisionField
    {
        /// <summary>
        /// Carries the full current text after every change, not the changed fragment.
        /// </summary>
        public event EventHandler<string> TextChanged;
        public event EventHandler EditingDidBegin;
        
        private EditText editText;

        public DecisionInputField(Context context) : base(context)
        {
        }

        public DecisionInputField(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DecisionInputField(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public DecisionInputField(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected DecisionInputField(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public string Text
        {
            get => editText.Text;
            set
            {
                editText.Text = value;
                // Moves the caret to the end of the new text, so continued typing appends rather
                // than inserting at the start.
                editText.SetSelection(editText.Text.Length);
            }
        }

        public string Hint
        {
            get => editText.Hint;
            set => editText.Hint = value;
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Removing the background and, below, the padding makes the EditText line up with the
            // title at InnerOffsetHorizontal, with no underline or inset.
            editText = new EditText(Context)
            {
                Background = null,
                InputType = InputTypes.TextFlagNoSuggestions
            };
            editText.SetPadding(0, 0, 0, 0);
            editText.SetSingleLine();
            editText.SetIncludeFontPadding(false);
            editText.SetTextSize(Android.Util.ComplexUnitType.Sp, 17);
            editText.SetTypeface(Font.Bold, TypefaceStyle.Normal);
            editText.SetTextColor(GetColor(Resource.Color.black_color));
            editText.SetHintTextColor(GetColor(Resource.Color.decision_field_hint_color));
            editText.AfterTextChanged += HandleAfterTextChanged;
            editText.TextChanged += HandleTextChanged;
            editText.FocusChange += HandleFocusChange;
            AddView(editText);
        }

        protected override Android.Util.Size MeasureAndLayout(Android.Util.Size size, bool needLayout)
        {
            var width = size.Width;
            var w = width - (InnerOffsetHorizontal * 2);

            var y = VerticalOffset;
            var lineY = y;
            var editButtonVisible = EditButton.IsVisible();
            if (editButtonVisible && !needLayout)
            {
                EditButton.Measure();
            }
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
                    // Unlike the content field, the title is measured here without the reduced
                    // textW width.
                    TitleView.Measure();
                }
                y += TitleView.MeasuredHeight;
            }

            if (needLayout)
            {
                editText.Layout(InnerOffsetHorizontal, y);
            }
            else
            {
                editText.Measure(textW);
            }
            y += editText.MeasuredHeight;
            
            if (editButtonVisible && needLayout)
            {
                // Uses the same right-edge placement as the content field, with the button's right
                // padding extending into the side margin.
                EditButton.Layout(width - EditButton.MeasuredWidth + EditButton.PaddingRight - InnerOffsetHorizontal, lineY + (y - lineY - EditButton.MeasuredWidth) / 2);
            }
            y += VerticalOffset;
            if (needLayout)
            {
                Separator.Layout(InnerOffsetHorizontal, y - Separator.MeasuredHeight);
            }
            else
            {
                Separator.Measure(w);
            }
            return new Android.Util.Size(width, y);
        }

        /// <summary>
        /// The button does not edit anything itself; it only brings up the keyboard for the
        /// EditText.
        /// </summary>
        protected override void OnEditButtonClick()
        {
            KeyboardHelper.ShowKeyboard(editText);
        }

        protected override void OnEditableChanged(bool editable)
        {
            base.OnEditableChanged(editable);
            // A Null input type stops the EditText from taking keyboard input while the field is
            // not editable. Restoring the no-suggestions type re-enables typing.
            editText.InputType = editable
                ? InputTypes.TextFlagNoSuggestions
                : InputTypes.Null;
        }

        private void HandleAfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            var editable = e.Editable;
            // Asking for spans of type Java.Lang.Object returns every span in the text. The loop
            // then removes only the styling kinds listed, keeping others such as selection or
            // composing spans.
            var objects = editable.GetSpans(0, editable.Length(), Java.Lang.Class.FromType(typeof(Java.Lang.Object)));
            foreach (var o in objects)
            {
                if (o is MetricAffectingSpan ||
                    o is ForegroundColorSpan ||
                    o is AlignmentSpanStandard ||
                    o is ImageSpan || 
                    o is URLSpan)
                {
                    editable.RemoveSpan(o);
                }
            }
        }

        private void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            TextChanged?.Invoke(this, Text);
        }

        private void HandleFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Focus loss also raises FocusChange. The HasFocus check limits the event to the
            // moment editing starts.
            if (editText.HasFocus)
            {
                EditingDidBegin?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
