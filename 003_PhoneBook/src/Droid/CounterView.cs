/*
 * A numeric stepper with minus and plus icons on either side of an editable digits field, holding
 * an integer Value kept between 1 and 999. The buttons step Value by one, typing updates it
 * through TextChanged, and the view's own input filter blocks insertions that would move the text
 * outside that range. Each change made by the user raises ValueChanged, while SetValue changes the
 * number silently. Whenever Value changes, the field text and the enabled state and fading of both
 * buttons are refreshed together so they stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Utility;

namespace PhoneBook.Droid
{
    public class CounterView : BaseViewGroup, IInputFilter
    {
        private const int MinValue = 1;
        private const int MaxValue = 999;

        /// <summary>
        /// Starts at MinValue, which matches the first text that Initialize writes into the field.
        /// </summary>
        public int Value { get; private set; } = 1;

        public event EventHandler ValueChanged;

        private ImageView minusBtn;
        private EditText textField;
        private ImageView plusBtn;

        public CounterView(Context context) : base(context) { }

        public CounterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public CounterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public CounterView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        protected CounterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override void Initialize()
        {
            base.Initialize();

            GradientDrawable drawable = new GradientDrawable();
            drawable.SetColor(ViewUtil.GetColor(Resource.Color.n009));
            drawable.SetCornerRadius(ViewUtil.DpToPx(8));
            Background = drawable;

            int padding = DpToPxInt(8);
            int paddingTextField = DpToPxInt(4);

            // Sets horizontal padding to 8 dp and vertical padding to 4 dp; MeasureAndLayout reads
            // these back through the Padding properties.
            SetPadding(padding, paddingTextField, padding, paddingTextField);

            minusBtn = new ImageView(Context);
            minusBtn.SetMinimumWidth(0);
            minusBtn.SetMinimumHeight(0);
            minusBtn.SetImageResource(Resource.Drawable.cell_counter_minus_selector);
            minusBtn.Click += MinusBtn_Click;
            AddView(minusBtn);

            int textFieldMinWidth = DpToPxInt(24);

            // The key listener accepts only the ten digits, so signs and separators cannot be
            // typed into the field.
            textField = new EditText(Context)
            {
                Background = null,
                Gravity = GravityFlags.Center,
                TextAlignment = TextAlignment.Gravity,
                InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal,
                KeyListener = DigitsKeyListener.GetInstance("0123456789")
            };

            textField.SetMinWidth(textFieldMinWidth);
            textField.SetMinimumWidth(textFieldMinWidth);
            textField.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            textField.SetTextSize(ComplexUnitType.Sp, 15);
            textField.SetTextColor(GetColor(Resource.Color.g_text));
            textField.SetSingleLine();
            textField.SetPadding(0, 0, 0, 0);
            // Installs FilterFormatted below, so each edit is checked against the allowed range
            // before it reaches the text.
            textField.SetFilters(new[] { this });
            textField.TextChanged += TextField_TextChanged;
            textField.FocusChange += TextField_FocusChange;
            AddView(textField);

            plusBtn = new ImageView(Context);
            plusBtn.SetMinimumWidth(0);
            plusBtn.SetMinimumHeight(0);
            plusBtn.SetImageResource(Resource.Drawable.cell_counter_plus_selector);
            plusBtn.Click += PlusBtn_Click;
            AddView(plusBtn);

            // Writes the starting value and sets both buttons: with Value 1 the minus button is
            // disabled and faded, and the plus button is enabled.
            SetValueToTextField();
            UpdateMinusBtn();
            UpdatePlusBtn();

        }

        /// <summary>
        /// Places the three children in one row, each centred vertically. Width is the left
        /// padding, minus button, 10 dp gap, field, 10 dp gap, plus button and right padding.
        /// Height is both vertical paddings plus the tallest child: children 24, 20 and 24 px tall
        /// with 4 px padding give 32, and the field's top sits at (32 - 20) / 2 = 6.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int space = ViewUtil.DpToPxInt(10);

            if (!needLayout)
            {
                ViewUtil.Measure(minusBtn);
                ViewUtil.Measure(textField);
                ViewUtil.Measure(plusBtn);
            }

            int x = PaddingLeft;
            int height = PaddingTop + new[] { minusBtn.MeasuredHeight, textField.MeasuredHeight, plusBtn.MeasuredHeight }.Max() + PaddingBottom;

            if (needLayout)
            {
                ViewUtil.Layout(minusBtn, x, (height - minusBtn.MeasuredHeight) / 2);
            }

            x += minusBtn.MeasuredWidth + space;

            if (needLayout)
            {
                ViewUtil.Layout(textField, x, (height - textField.MeasuredHeight) / 2);
            }

            x += textField.MeasuredWidth + space;

            if (needLayout)
            {
                ViewUtil.Layout(plusBtn, x, (height - plusBtn.MeasuredHeight) / 2);
            }

            x += plusBtn.MeasuredWidth + PaddingRight;

            return new Size(x, height);
        }

        public void SetValue(int value)
        {
            // Clamps the value first, so SetValue(0) stores 1 and SetValue(5000) stores 999; if
            // the clamped value is unchanged the method returns without work. Unlike user changes,
            // it never raises ValueChanged.
            value = CorrectValue(value);

            if (Value == value)
                return;

            Value = value;
            SetValueToTextField();
            UpdateMinusBtn();
            UpdatePlusBtn();
        }
        private void UpdateMinusBtn()
        {
            minusBtn.Enabled = Value > MinValue;
            // A disabled button is faded to 40 % opacity.
            minusBtn.Alpha = minusBtn.Enabled ? 1f : 0.4f;
        }

        private void UpdatePlusBtn()
        {
            plusBtn.Enabled = Value < MaxValue;
            plusBtn.Alpha = plusBtn.Enabled ? 1f : 0.4f;
        }

        /// <summary>
        /// Set while the code itself writes the field, so TextField_TextChanged skips that write
        /// instead of parsing it back and raising ValueChanged a second time.
        /// </summary>
        private bool ignoreTextChange;

        private void SetValueToTextField()
        {
            ignoreTextChange = true;
            textField.Text = Value.ToString();
            ignoreTextChange = false;
        }

        private int CorrectValue(int value)
        {
            return Math.Min(MaxValue, Math.Max(MinValue, value));
        }

        private void RaiseValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void MinusBtn_Click(object sender, EventArgs e)
        {
            // An empty field means the user cleared it; the tap only puts back the digits of the
            // current Value and does not step.
            if (string.IsNullOrEmpty(textField.Text))
            {
                SetValueToTextField();
                return;
            }

            // At the lower bound the tap does nothing and raises nothing.
            if (Value == MinValue)
                return;

            Value--;

            SetValueToTextField();
            UpdateMinusBtn();
            UpdatePlusBtn();

            RaiseValueChanged();
        }

        private void PlusBtn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textField.Text))
            {
                SetValueToTextField();
                return;
            }

            if (Value == MaxValue)
                return;

            Value++;

            SetValueToTextField();
            UpdateMinusBtn();
            UpdatePlusBtn();

            RaiseValueChanged();
        }

        private void TextField_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ignoreTextChange)
                return;

            int oldValue = Value;

            string text = textField.Text;

            // A cleared field sets Value to the minimum but leaves the text empty so the user can
            // keep typing; the focus handler refills the field later.
            if (string.IsNullOrEmpty(text))
            {
                Value = MinValue;
            }
            else
            {
                if (int.TryParse(text, out int newValue))
                {
                    Value = CorrectValue(newValue);
                }
                else
                {
                    // Text that does not parse resets Value to the minimum and rewrites the field
                    // to match.
                    Value = MinValue;
                    SetValueToTextField();
                }
            }

            // Only a real change refreshes the buttons and raises ValueChanged, so typing the same
            // number again stays silent.
            if (Value != oldValue)
            {
                UpdateMinusBtn();
                UpdatePlusBtn();
                RaiseValueChanged();
            }
        }

        private void TextField_FocusChange(object sender, FocusChangeEventArgs e)
        {
            // Leaving the field while it is empty writes the current value back into it.
            if (!textField.IsFocused && string.IsNullOrEmpty(textField.Text))
            {
                SetValueToTextField();
            }
        }

        /// <summary>
        /// Rebuilds the text the edit would produce by removing dest from dstart to dend and
        /// inserting source at dstart. Returning null keeps the edit, and returning an empty string
        /// replaces the inserted characters with nothing. For example, typing "9" after "99" gives
        /// "999", which is kept; another "9" would give "9999", which is above 999, so that "9" is
        /// dropped.
        /// </summary>
        Java.Lang.ICharSequence IInputFilter.FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            StringBuilder text = new StringBuilder(dest.ToString());

            int removeLength = dend - dstart;
            if (removeLength > 0)
            {
                text.Remove(dstart, removeLength);
            }

            int insertLength = end - start;
            if (insertLength > 0)
            {
                text.Insert(dstart, source.ToString());
            }

            string value = text.ToString();

            // An edit that empties the field is allowed; TextField_TextChanged and the focus
            // handler handle the empty state.
            if (string.IsNullOrEmpty(value))
                return null;

            if (int.TryParse(value, out int i) && i >= MinValue && i <= MaxValue)
                return null;

            return new Java.Lang.String(string.Empty);
        }
    }

}
