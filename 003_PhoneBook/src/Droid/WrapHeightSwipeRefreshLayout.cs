/*
 * A SwipeRefreshLayout that can wrap its content height. When its height is wrap_content and the
 * parent does not fix it exactly, it remeasures its children and takes the tallest visible one as
 * its own height.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.SwipeRefreshLayout.Widget;

namespace PhoneBook.Droid
{
	public class WrapHeightSwipeRefreshLayout : SwipeRefreshLayout
	{
		public WrapHeightSwipeRefreshLayout(Context context) : base(context)
		{
		}

		public WrapHeightSwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public WrapHeightSwipeRefreshLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

			// An exact or fixed height keeps the size the base class measured.
			if (View.MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Exactly || LayoutParameters.Height != ViewGroup.LayoutParams.WrapContent)
			{
				return;
			}

			int maxHeight = 0;
			int measuredState = 0;

			for (int i = 0; i < ChildCount; i++)
			{
				var child = GetChildAt(i);
				// Each child is measured with this view's own specs, including children that are
				// gone, but only visible ones count.
				MeasureChild(child, widthMeasureSpec, heightMeasureSpec);

				if (child.Visibility != ViewStates.Gone)
				{
					maxHeight = Math.Max(maxHeight, child.MeasuredHeight);
					measuredState = CombineMeasuredStates(measuredState, child.MeasuredState);
				}
			}

			// The width comes from the base measure. The height is resolved against the spec, so
			// an AT_MOST limit still caps it, and the children's too-small flags carry over.
			SetMeasuredDimension(MeasuredWidth, ResolveSizeAndState(maxHeight, heightMeasureSpec, measuredState << View.MeasuredHeightStateShift));
		}
	}
}
