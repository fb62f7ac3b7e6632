/*
 * Adds a choice between final and interim execution, as a radio group, above the comment area of
 * MakeDecisionContentView. Initialize creates the group and its two buttons. Every selection
 * change, including one made through SetExecutionType, is reported through ExecutionTypeChanged as
 * a bool that is true for interim. MeasureAndLayout stacks the radio group and then the comment
 * view from the top of the view.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using PhoneBook.Droid;

namespace PhoneBook.Droid
{
    public class ExecuteView : MakeDecisionContentView
    {
        /// <summary>
        /// The bool argument is true when the interim option is checked and false for final.
        /// </summary>
        public event EventHandler<bool> ExecutionTypeChanged;
        
        private RadioGroup radioGroup;
        private RadioButton finalRadioButton;
        private RadioButton interimRadionButton;

        public ExecuteView(Context context) : base(context)
        {
        }

        public ExecuteView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ExecuteView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ExecuteView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ExecuteView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override bool HasTextTemplateButton { get => true; }

        protected override void Initialize()
        {
            base.Initialize();

            radioGroup = new RadioGroup(Context);
            radioGroup.CheckedChange += RadioGroup_CheckedChange;
            AddView(radioGroup);

            finalRadioButton = CreateRadioButton(Context.GetText(Resource.String.final));
            // RadioGroup assigns each added child an id when it has none. SetExecutionType and the
            // change handler compare against those ids.
            radioGroup.AddView(finalRadioButton);

            interimRadionButton = CreateRadioButton(Context.GetText(Resource.String.interim));
            radioGroup.AddView(interimRadionButton);
        }

        protected override Android.Util.Size MeasureAndLayout(Android.Util.Size size, bool needLayout)
        {
            // The base size is discarded. This method computes its own height from a y of 0, so
            // the radio group sits at the very top.
            base.MeasureAndLayout(size, needLayout);
            var width = size.Width;
            var w = width - (InnerOffsetHorizontal * 2);
            var y = 0;
            if (needLayout)
            {
                radioGroup.Layout(InnerOffsetHorizontal, y);
            }
            else
            {
                radioGroup.Measure(w);
            }
            y += radioGroup.MeasuredHeight + CommentMarginBottom;
            if (needLayout)
            {
                // CommentView is only positioned here, not measured. Its MeasuredHeight is read as
                // left by an earlier measure.
                CommentView.Layout(InnerOffsetHorizontal, y);
            }
            y += CommentView.MeasuredHeight + MarginBottom;
            return new Android.Util.Size(width, y);
        }

        public void SetExecutionType(bool isInterim)
        {
            // Checking a different button raises CheckedChange, so callers receive
            // ExecutionTypeChanged for programmatic changes too.
            radioGroup.Check(isInterim ? interimRadionButton.Id : finalRadioButton.Id);
        }

        private RadioButton CreateRadioButton(string title)
        {
            var offsetStartAndEnd = GetDimensionInt(Resource.Dimension.size_32);
            var offsetEnd = GetDimensionInt(Resource.Dimension.size_24);
            var offsetTopBottom = GetDimensionInt(Resource.Dimension.size_2);
            var radioButton = new RadioButton(Context)
            {
                Text = title,
                LayoutParameters = new RadioGroup.LayoutParams(RadioGroup.LayoutParams.MatchParent, RadioGroup.LayoutParams.WrapContent)
            };
            radioButton.SetIncludeFontPadding(false);
            radioButton.SetTextColor(GetColor(Resource.Color.label));
            radioButton.SetTextSize(Android.Util.ComplexUnitType.Sp, 17);
            radioButton.SetTypeface(PhoneBook.Droid.Font.Regular, TypefaceStyle.Normal);
            radioButton.SetButtonDrawable(Resource.Drawable.radio_button);
            // This leaves size_32 before the button and size_24 after its text, with a size_2
            // inset above and below.
            radioButton.SetPadding(offsetStartAndEnd, offsetTopBottom, offsetEnd, offsetTopBottom);
            return radioButton;
        }

        private void RadioGroup_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            var isInterim = e.CheckedId == interimRadionButton.Id;
            ExecutionTypeChanged?.Invoke(this, isInterim);
        }
    }
}
