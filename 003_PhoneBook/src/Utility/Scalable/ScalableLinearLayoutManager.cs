/*
 * Layout manager that enlarges the measured size of each child whose adapter position the scalable
 * adapter marks as scalable, and shifts every laid-out child sideways by a shared offset. Scale,
 * adapter and offset arrive through the IScalableLayoutManager methods. Each of these requests a
 * relayout, so the new values take effect in the next measure and layout pass.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Util;
using Android.Views;

using AndroidX.RecyclerView.Widget;

using Utility.Core.Droid.Utility;

using LinearLayoutManager = AndroidX.RecyclerView.Widget.LinearLayoutManager;

namespace Utility.Scalable {
    public class ScalableLinearLayoutManager: LinearLayoutManager, IScalableLayoutManager {
        const int NoFoundPosition = -1;

        protected IScalableAdapter ScalableAdapter { get; private set; }

        protected float Scale { get; private set; } = 1f;

        float childOffsetX = 0f;

        public ScalableLinearLayoutManager(Context context): base(context) { }

        public override void MeasureChild(View child, int widthUsed, int heightUsed) {
            base.MeasureChild(child, widthUsed, heightUsed);
            ScaleChildSizeIfNeeded(child);
        }

        public override void MeasureChildWithMargins(View child, int widthUsed, int heightUsed) {
            base.MeasureChildWithMargins(child, widthUsed, heightUsed);
            ScaleChildSizeIfNeeded(child);
        }

        /// <summary>
        /// After the base layout, every child is moved sideways by the offset rounded up, keeping
        /// its top; an offset of -12.4 moves children 12 px left.
        /// </summary>
        public override void OnLayoutChildren(RecyclerView.Recycler recycler, RecyclerView.State state) {
            base.OnLayoutChildren(recycler, state);
            foreach (var child in GetChildren()) {
                child.Layout(child.Left + (int)Math.Ceiling(childOffsetX),
                    child.Top);
            }
        }

        /// <summary>
        /// Children with no found position, or with no adapter set, keep their normal size.
        /// </summary>
        bool SupportsScaling(View view) {
            int position = FindItemViewPosition(view);
            if (position == NoFoundPosition || ScalableAdapter is null) {
                return false;
            }
            return ScalableAdapter.SupportsScaling(position);
        }

        /// <summary>
        /// Re-measures a supported child at its just-measured size times Scale, rounded up; for
        /// example, 200 by 50 at scale 1.5 becomes 300 by 75.
        /// </summary>
        void ScaleChildSizeIfNeeded(View child) {
            if (SupportsScaling(child)) {
                child.Measure(
                    width:  (int)Math.Ceiling(child.MeasuredWidth * Scale), 
                    height: (int)Math.Ceiling(child.MeasuredHeight * Scale),
                    needsRemeasuring: true, allowOversizing: true);
            }
        }

        IEnumerable<View> GetChildren() {
            for (int i = 0; i < ChildCount; i++) {
                yield return GetChildAt(i);
            }
        }

        #region IScalableLayoutManager
        public void SetScale(float scale) {
            if (Scale == scale) return;

            Scale = scale;
            RequestLayout();
        }

        public void SetScalableAdapter(IScalableAdapter adapter) {
            if (ScalableAdapter == adapter) return;

            ScalableAdapter = adapter;
            RequestLayout();
        }

        /// <summary>
        /// Unlike the other setters, this requests layout even when the value is unchanged.
        /// </summary>
        public void SetChildOffsetX(float childOffsetX) {
            this.childOffsetX = childOffsetX;
            RequestLayout();
        }

        /// <summary>
        /// Scans every adapter position in turn and returns -1 when the view is bound to none of
        /// them.
        /// </summary>
        public int FindItemViewPosition(View view) {
            for (int i = 0; i < ItemCount; i++) {
                if (FindViewByPosition(i) == view) {
                    return i;
                }
            }
            return NoFoundPosition;
        }
        #endregion
    }
}
