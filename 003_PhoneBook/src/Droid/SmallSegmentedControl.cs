/*
 * Builds a compact two-segment control. It gives the base class small-size background drawables
 * and dimensions read from resources, and creates each segment as a transparent Button sized by
 * those dimensions. It can also pulse the left segment with a custom Animation that scales it up
 * to 1.3 and back.
 */
using System;

using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace PhoneBook.Droid
{
    public class SmallSegmentedControl : BaseSegmentedControl
    {
        public SmallSegmentedControl(Context context) : base(context)
        {
        }

        public SmallSegmentedControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SmallSegmentedControl(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public SmallSegmentedControl(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public SmallSegmentedControl(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override int BackgroundResId => Resource.Drawable.bg_plate_for_small_segmented_control;
        protected override int HoverBackgroundResId => Resource.Drawable.bg_pressed_plate_for_small_segmented_control;
        /// <summary>
        /// Segment width reuses the shared component height dimension.
        /// </summary>
        protected override int? SegmentCustomWidth => GetDimensionInt(Resource.Dimension.default_component_height);
        protected override int? SegmentCustomHeight => GetDimensionInt(Resource.Dimension.small_segmented_control_segment_height);
        protected override int SegmentOffset => GetDimensionInt(Resource.Dimension.small_segmented_control_segment_offset);

        protected override Button GetSegment()
        {
            var segment = new Button(Context)
            {
                TranslationY = GetDimension(Resource.Dimension.small_segmented_control_segment_y_offset)
            };

            // Clearing Android's default minimum size, font padding, caps and background leaves
            // the resource dimensions alone to set the segment's size and text.
            segment.SetMinWidth(0);
            segment.SetMinHeight(0);
            segment.SetIncludeFontPadding(false);
            segment.SetLineSpacing(GetDimension(Resource.Dimension.small_segmented_control_segment_line_spacing), 1.0f);
            segment.SetAllCaps(false);
            segment.SetTextSize(ComplexUnitType.Px, GetDimension(Resource.Dimension.small_segmented_control_segment_text_size));
            segment.SetTypeface(Font.Medium, TypefaceStyle.Normal);
            segment.SetBackgroundResource(Android.Resource.Color.Transparent);
            segment.SetPadding(0, 0, 0, 0);

            return segment;
        }

        public void StartLeftSegmentAnimation(int duration)
        {
            // Cancelling any running animation first means a new call starts the pulse over
            // instead of overlapping the old one.
            LeftSegment.ClearAnimation();

            // On each frame the delegate writes the same value to ScaleX and ScaleY, so the
            // segment grows evenly.
            var animation = new PulseAnimation(1f, 1.3f, scale =>
            {
                LeftSegment.ScaleX = scale;
                LeftSegment.ScaleY = scale;
            })
            {
                Duration = duration
            };

            LeftSegment.StartAnimation(animation);
        }

        /// <summary>
        /// Splits the time into three parts: 0 to 0.35 rises from baseValue, 0.35 to 0.65 holds at
        /// maxValue, and 0.65 to 1 falls back. The value goes only to the delegate, and the
        /// Transformation argument is not used.
        /// </summary>
        private class PulseAnimation : Animation
        {
            private readonly float baseValue;
            private readonly float maxValue;
            private readonly Action<float> transformationDelegate;
            private readonly FloatEvaluator floatEvaluator;

            public PulseAnimation(float baseValue, float maxValue, Action<float> transformationDelegate)
            {
                this.baseValue = baseValue;
                this.maxValue = maxValue;
                this.transformationDelegate = transformationDelegate;
                this.floatEvaluator = new FloatEvaluator();
            }

            protected override void ApplyTransformation(float interpolatedTime, Transformation t)
            {
                float value;

                if (interpolatedTime > 0.65f)
                {
                    // The expression subtracts 0.65 and divides by 0.35, so 0.65 to 1 maps onto 0
                    // to Duration. For example, 0.825 gives Duration*0.5, and Evaluate runs from
                    // maxValue toward baseValue.
                    var input = AnimationFunctions.CalculateCircEasyInValue(Duration * (interpolatedTime - 0.35f - 0.30f) / 0.35f, 0f, 1f, Duration);
                    value = (float)floatEvaluator.Evaluate(input, maxValue, baseValue);
                }
                else if (interpolatedTime > 0.35f)
                {
                    value = maxValue;
                }
                else
                {
                    // Maps 0 to 0.35 onto 0 to Duration. For example, 0.175 gives Duration*0.5,
                    // and Evaluate runs from baseValue toward maxValue.
                    var input = AnimationFunctions.CalculateCircEasyOutValue(Duration * interpolatedTime / 0.35f, 0f, 1f, Duration);
                    value = (float)floatEvaluator.Evaluate(input, baseValue, maxValue);
                }

                // A null delegate makes this frame a no-op.
                transformationDelegate?.Invoke(value);
            }
        }
    }
}
