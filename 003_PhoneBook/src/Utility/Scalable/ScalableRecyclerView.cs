/*
 * Turns pinch gestures into a list-wide scale between 1 and 3, and single-finger horizontal drags
 * into a sideways offset of the list's children. The scale detector sees every touch event.
 * OnScale changes Scale through SetScale, which forwards it to a layout manager implementing
 * IScalableLayoutManager and to an adapter implementing IScalableAdapter. It then re-clamps the
 * offset and scrolls by the growth of scalable rows above the pinch focus. OnTouchEvent keeps
 * lastTouchX relative to childOffsetX so drags continue from the current offset, and ApplyOffsetX
 * hands that offset to the layout manager.
 */
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

using AndroidX.RecyclerView.Widget;

using Java.Interop;

using Utility.Core.Droid.Utility;
using Math = System.Math;

namespace Utility.Scalable {
    /// <summary>
    /// The ScalableRecyclerView (S_RV) can accommodate ScalableLinearLayoutManager (S_LLM),
    /// which provides scaling of some RecyclerView items.
    /// </summary>
    public class ScalableRecyclerView: RecyclerView, ScaleGestureDetector.IOnScaleGestureListener, IScalable {

        const float DefaultScale = 1f;
        ScaleGestureDetector scaleDetector;

        /// <summary>
        /// Finger x minus the offset at that moment; subtracting it from a later x gives the new
        /// offset directly.
        /// </summary>
        float lastTouchX;
        float childOffsetX;

        public float Scale { get; private set; } = DefaultScale;

        public ScalableRecyclerView(Context context): base(context) => Initialize();

        public ScalableRecyclerView(Context context, IAttributeSet attrs): base(context, attrs) => Initialize();
        public ScalableRecyclerView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr) => Initialize();
        protected ScalableRecyclerView(System.IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) => Initialize();

        protected virtual void Initialize() {
            scaleDetector = new ScaleGestureDetector(Context, this);
        }

        public float MinScale => DefaultScale;
        public float MaxScale => 3f;
        protected bool IsScaling => scaleDetector.IsInProgress;

        public override bool OnTouchEvent(MotionEvent e) {
            // While a pinch is in progress the base RecyclerView does not see the event, so the
            // list does not scroll during scaling.
            bool handled = scaleDetector.OnTouchEvent(e);

            if (!IsScaling) {
                handled |= base.OnTouchEvent(e);
            }
                

            switch (e.ActionMasked) {
                case MotionEventActions.Down: {
                    //Reset lastTouchX for preventing a sudden changing offset
                    lastTouchX = e.GetX(0) - childOffsetX;
                    break;
                }

                case MotionEventActions.PointerUp: {
                    //Continue with the pointer that stays down
                    int pointerIndex = e.ActionIndex == 0 ? 1 : 0;
                    lastTouchX = e.GetX(pointerIndex) - childOffsetX;
                    break;
                }

                case MotionEventActions.Move: {
                    // Only the first pointer drives panning.
                    var x = e.GetX(0);
                    if (IsScaling) {
                        //Curr child offset should be consider on scaling
                        lastTouchX = x - childOffsetX;
                    }
                    else {
                        // Example: offset -40 and a touch down at 100 give lastTouchX 140; moving
                        // the finger to 80 yields a raw offset of -60 before clamping.
                        var offsetX = CalcOffsetX(x - lastTouchX);
                        childOffsetX = offsetX;
                        ApplyOffsetX();
                    }
                    break;
                }
            }
            return handled;
        }

        /// <summary>
        /// A newly set scalable layout manager gets the current scale and adapter; the adapter is
        /// passed as null when it is not scalable.
        /// </summary>
        public override void SetLayoutManager(LayoutManager layout) {
            base.SetLayoutManager(layout);
            if (GetLayoutManager() is IScalableLayoutManager slm) {
                slm.SetScale(Scale);
                slm.SetScalableAdapter(GetAdapter() as IScalableAdapter);
            }
        }

        public override void SetAdapter(Adapter adapter) {
            base.SetAdapter(adapter);
            if (GetLayoutManager() is IScalableLayoutManager slm) {
                slm.SetScalableAdapter(GetAdapter() as IScalableAdapter);
            }
        }

        /// <summary>
        /// Scale goes through SetScale so the layout manager and adapter are notified, and the
        /// offset returns to zero.
        /// </summary>
        public void ResetScale() {
            SetScale(DefaultScale);
            childOffsetX = 0f;
            ApplyOffsetX();
        }

        void ApplyScale() {
            if (GetLayoutManager() is IScalableLayoutManager slm) {
                slm.SetScale(Scale);
            }
            if (GetAdapter() is IScalableAdapter sa) {
                sa.SetScale(Scale);
            }
        }

        void ApplyOffsetX() {
            if (GetLayoutManager() is IScalableLayoutManager slm) {
                slm.SetChildOffsetX(childOffsetX);
            }
        }

        float CalcOffsetX(float offsetX) {
            if (Scale < DefaultScale) {
                return (Width - Width * Scale) / 2;
            }

            // Clamps a proposed offset between -over and 0: with width 400 at scale 1.5, over is
            // 200, so -250 becomes -200 and 30 becomes 0.
            var over = Width * Scale - Width;
            var absOffsetX = Math.Abs(offsetX);
            // Dividing by the absolute value gives the sign; a zero offset gives NaN, the test
            // fails, and the result is 0.
            if (offsetX / absOffsetX < 0) {
                //The offset is going to the left
                return Math.Max(offsetX, -over);
            }
            else {
                return Math.Min(offsetX, 0);
            }
        }

        IEnumerable<View> GetChildren() {
            for (int i = 0; i < ChildCount; i++) {
                yield return GetChildAt(i);
            }
        }

        /// <summary>
        /// Clamps to the range from MinScale to MaxScale, so 3.4 becomes 3 and 0.8 becomes 1, and
        /// notifies others only when the value actually changes.
        /// </summary>
        public void SetScale(float scale) {
            float prevScale = Scale;
            Scale = Math.Min(Math.Max(scale, MinScale), MaxScale);
            if (prevScale != Scale) {
                ApplyScale();
            }
        }

        /// <summary>
        /// Returning false makes the detector ignore the pinch, so scaling starts only when the
        /// adapter is scalable and opts in through HandleScale.
        /// </summary>
        public bool OnScaleBegin(ScaleGestureDetector detector) {
            return GetAdapter() is IScalableAdapter adapter
                && adapter.HandleScale;
        }

        public bool OnScale(ScaleGestureDetector detector) {
            float prevScale = Scale;
            float focalScale = detector.ScaleFactor;

            //The list of ViewPorts
            var children = new List<(float top, int height, int position, bool scaling)>();
            // Children's tops and heights are captured before the scale changes, so the scroll
            // correction uses the pre-scale layout.
            if (GetLayoutManager() is IScalableLayoutManager lm 
                && GetAdapter() is IScalableAdapter adapter) {
                foreach (var c in GetChildren()) {
                    var top = c.GetY();
                    var h = c.Height;
                    var pos = lm.FindItemViewPosition(c);
                    var scaling = adapter.SupportsScaling(pos);
                    children.Add((top, h, pos, scaling));
                }
            }

            SetScale(Scale * focalScale);

            if (prevScale != Scale) {
                float x = detector.FocusX;
                float y = detector.FocusY;
                // dx is how far the focus point moves when content grows from the left edge;
                // subtracting it keeps that point under the fingers. Example: focus x 200, factor
                // 1.1 and offset -50 give dx 20, so the offset becomes -55 - 20 = -75 before
                // clamping.
                float dx = (float)Math.Ceiling(x * focalScale - x);
                float offsetX = (float)Math.Ceiling(childOffsetX * focalScale) - dx;
                float scrollBy = 0;
                foreach (var item in children.OrderBy(vp => vp.top)) {
                    // Only children that start above the focus count, and a child straddling it
                    // adds just its part above. Example: top 100, height 300, focus y 250 and
                    // factor 1.2 give 150 * 0.2 = 30 px of scroll.
                    if (item.top >= y) break;

                    if (item.scaling) {
                        var vh = Math.Min(item.height, y - item.top);
                        scrollBy += vh * focalScale - vh;
                    }
                }

                childOffsetX = CalcOffsetX(offsetX);
                ApplyOffsetX();

                ScrollBy(0, (int)Math.Ceiling(scrollBy));
            }

            // Returning true makes the detector report each next ScaleFactor relative to this
            // event, so focalScale is a per-event change.
            return true;
        }

        /// <summary>
        /// The adapter is told when the pinch finishes.
        /// </summary>
        public void OnScaleEnd(ScaleGestureDetector detector) {
            if (GetAdapter() is IScalableAdapter adapter) {
                adapter.ScaleEnded();
            }
        }
    }
}
