/*
 * A segmented control that keeps the small variant's segment buttons, backgrounds and height but
 * drops its fixed segment width, and can switch clickability of both segments at once.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;

namespace PhoneBook.Droid
{
    public class SegmentedControl : SmallSegmentedControl
    {
        public SegmentedControl(Context context) : base(context)
        {
        }

        public SegmentedControl(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SegmentedControl(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SegmentedControl(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public SegmentedControl(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        /// <summary>
        /// Returning null removes the fixed width that SmallSegmentedControl takes from
        /// default_component_height.
        /// </summary>
        protected override int? SegmentCustomWidth => null;

        public void SetEnabled(bool enabled)
        {
            // Only Clickable is set on both segments; their Enabled state is left untouched.
            LeftSegment.Clickable = RightSegment.Clickable = enabled;
        }
    }
}
