/*
 * Lays out its visible children on top of each other, each centered and uniformly scaled by a
 * factor set through SetScale. Children are measured at the container width divided by the scale,
 * and the container reports the tallest child's height times the scale, so the scaled content
 * spans the given width. One method handles both measuring and placing, chosen by a flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Utility.Core.Droid.Utility;

namespace Utility.Scalable
{
    public class ScalableContainerLayout : BaseViewGroup, IScalable
    {
        /// <summary>
        /// Uniform scale factor for all children; 1 means unscaled, and it changes only through
        /// SetScale.
        /// </summary>
        float scale = 1;

        public ScalableContainerLayout(Context context) : base(context)
        {
        }

        public ScalableContainerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ScalableContainerLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ScalableContainerLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ScalableContainerLayout(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Placing (needLayout true) reuses the children's MeasuredWidth and MeasuredHeight, so a
        /// measuring call must come before it.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            int width = size.Width;
            List<int> childHeights = new List<int>();
            foreach (var child in GetChildren())
            {
                if (child.IsVisible())
                {
                    if (!needLayout)
                        child.Measure((int)Math.Ceiling(width / scale));
                    childHeights.Add(child.MeasuredHeight);
                }
            }

            // The tallest visible child, scaled and rounded up, so height 100 at scale 1.5 gives
            // 150; with no visible child the height is 0.
            int height = (childHeights.Any()) ? (int)Math.Ceiling(childHeights.Max() * scale) : 0;
            foreach (var child in GetChildren())
            {
                if (child.IsVisible())
                {
                    if (needLayout)
                    {
                        var w = child.MeasuredWidth;
                        var h = child.MeasuredHeight;
                        // Centers the unscaled box, and because Android scales around the view's
                        // center by default the scaled child stays centered: a 200x100 child in
                        // 300x150 gets l=50, t=25, then covers the whole 300x150 at scale 1.5.
                        var l = (width - w) / 2;
                        var t = (height - h) / 2;
                        var r = l + w;
                        var b = t + h;
                        child.ScaleX = scale;
                        child.ScaleY = scale;
                        child.Layout(l, t, r, b);
                    }
                }
            }

            return new Size(width, height);
        }

        IEnumerable<Android.Views.View> GetChildren()
        {
            for (int i = 0; i < ChildCount; i++)
                yield return GetChildAt(i);
        }

        public void SetScale(float scale)
        {
            // An unchanged scale skips a needless relayout.
            if (this.scale == scale)
                return;

            this.scale = scale;

            // A new scale changes every measured size, so both measuring and layout must run
            // again.
            this.RequestLayout();
        }
    }
}
