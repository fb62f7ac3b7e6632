/*
 * Hosts one content view of type T that the user can drag sideways to uncover a delete button
 * under its right edge. Once a move passes the touch slop, offsetX shifts and is clamped between
 * minus the button's full space and zero. Each change triggers a relayout that draws the content
 * shifted by that amount. On release the offset snaps, animated over 100 ms, to fully open or
 * fully closed, depending on whether more than half the space is uncovered. Touches are tracked in
 * both the intercept and the touch handlers, so dragging works whether or not the content consumes
 * them.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace PhoneBook.Droid.Modules.DocCreation.UIComponents
{
    public class DeleteBtnContainer<T> : BaseViewGroup
        where T : View
    {
        public enum DeleteBtnMode
        {
            Hidden = 0,
            Visible = 1
        }

        /// <summary>
        /// Square button side and its left and right margins, converted to pixels once per
        /// instance.
        /// </summary>
        private readonly int deleteBtnWH = ViewUtil.DpToPxInt(44);
        private readonly int deleteBtnOffsetLeft = ViewUtil.DpToPxInt(24);
        private readonly int deleteBtnOffsetRight = ViewUtil.DpToPxInt(8);

        private ImageButton? deleteBtn;

        /// <summary>
        /// Null until SetContentView is called; with no content, measuring yields only the vertical
        /// padding.
        /// </summary>
        public T? ContentView { get; private set; }
        /// <summary>
        /// Backed by the button's visibility rather than by a separate flag. Setting it resets
        /// offsetX to 0, which closes any open swipe. While false, GetCorrectedOffsetX pins every
        /// later offset to 0, so the content can no longer be dragged.
        /// </summary>
        public bool Deletable
        {
            get => ViewUtil.IsVisible(deleteBtn);
            set
            {
                ViewUtil.SetVisibility(deleteBtn, value);
                offsetX = 0;
                RequestLayout();
            }
        }
        /// <summary>
        /// Distance the content must move left to fully uncover the button, e.g. 44 + 24 + 8 = 76
        /// dp, or 228 px at a density of 3.
        /// </summary>
        private int DeleteBtnFullSpaceX
        {
            get
            {
                return deleteBtnWH + deleteBtnOffsetLeft + deleteBtnOffsetRight;
            }
        }

        /// <summary>
        /// Horizontal shift of the content in pixels. Negative values slide it left, and
        /// GetCorrectedOffsetX keeps it within [-DeleteBtnFullSpaceX, 0].
        /// </summary>
        private int offsetX;

        /// <summary>
        /// initialRawX is the Down position used for the slop test. rawX0 and rawX1 are the
        /// previous and latest move positions, and their difference is applied per event.
        /// </summary>
        private float initialRawX;
        private float rawX0;
        private float rawX1;
        private bool swiping;

        private int touchSlop;

        /// <summary>
        /// SwipeStarted is raised on every move event while swiping, not only the first. SwipeEnded
        /// is raised once, after the snap completes.
        /// </summary>
        public event EventHandler? SwipeStarted;
        public event EventHandler? SwipeEnded;
        public event EventHandler? DeleteBtnActivated;

        #region Initialize

        public DeleteBtnContainer(Context context)
            : base(context)
        {
        }

        public DeleteBtnContainer(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public DeleteBtnContainer(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        [RequiresApi(Value = 21)]
        public DeleteBtnContainer(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected DeleteBtnContainer(nint javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Minimum finger travel in pixels before a drag counts as a swipe; CanStartDrag
            // compares against it.
            touchSlop = ViewConfiguration.Get(Context).ScaledTouchSlop;

            deleteBtn = new ImageButton(Context)
            {
                Background = null
            };
            deleteBtn.SetImageResource(Resource.Drawable.image_delete_btn);
            deleteBtn.Click += DeleteBtn_Click;
            // The button is added before any content view, so content added later is drawn on top
            // and hides the button until it is shifted left.
            AddView(deleteBtn);
        }

        #endregion

        #region Measure & Layout

        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            var width = size.Width;
            var height = PaddingTop;

            if (ContentView != null)
            {
                if (needLayout)
                {
                    // The content keeps its measured width but is placed shifted by offsetX, so a
                    // negative offset slides it left past the padding and exposes the button.
                    ViewUtil.Layout(ContentView, PaddingLeft + offsetX, height);
                }
                else
                {
                    // In the measure pass the content gets the full width minus horizontal
                    // padding, and its measured height sets the container height.
                    ViewUtil.Measure(ContentView, width - PaddingLeft - PaddingRight);
                }
                height += ContentView.MeasuredHeight;
            }
            height += PaddingBottom;

            if (ViewUtil.IsVisible(deleteBtn))
            {
                if (needLayout)
                {
                    // Uses the size set in the measure pass. The button is pinned to the right
                    // edge inside its right margin and the padding, and centred vertically over
                    // the whole height including padding.
                    ViewUtil.Layout(deleteBtn,
                        width - deleteBtn.MeasuredWidth - deleteBtnOffsetRight - PaddingRight,
                        (height - deleteBtn.MeasuredHeight) / 2);
                }
                else
                {
                    ViewUtil.SetMeasuredSize(deleteBtn, deleteBtnWH, deleteBtnWH);
                }
            }

            return new Size(width, height);
        }

        public void SetContentView(T contentView)
        {
            if (ContentView != null)
            {
                RemoveView(ContentView);
            }

            ContentView = contentView;
            AddView(ContentView);
        }

        #endregion

        #region Delete button

        public DeleteBtnMode GetDeleteBtnMode()
        {
            var result = DeleteBtnMode.Hidden;
            // Unary minus applies before the integer division. E.g. with 228 px the threshold is
            // -114, so an offset of -115 counts as Visible and -114 as Hidden.
            if (offsetX < -DeleteBtnFullSpaceX / 2)
            {
                result = DeleteBtnMode.Visible;
            }
            return result;
        }

        public void ShowDeleteBtn()
        {
            // Jumps straight to fully open without animation. When not Deletable the corrected
            // value is 0, so this only relayouts.
            offsetX = GetCorrectedOffsetX(-DeleteBtnFullSpaceX);
            RequestLayout();
        }

        public void HideDeleteBtn()
        {
            if (offsetX < 0)
            {
                offsetX = 0;
                RequestLayout();
            }
        }

        public void HideDeleteBtnAnimated(Action? completionHandler)
        {
            // The completion handler runs after the animation's end event; when the button is
            // already closed it runs immediately.
            if (offsetX < 0)
            {
                AnimateOffsetChange(0, completionHandler);
            }
            else
            {
                completionHandler?.Invoke();
            }
        }

        #endregion

        #region Private

        private int GetCorrectedOffsetX(int value)
        {
            if (Deletable)
            {
                var min = -DeleteBtnFullSpaceX;
                var max = 0;
                // E.g. with 228 px of button space, -300 becomes -228 and 15 becomes 0.
                return Math.Max(min, Math.Min(max, value));
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Snap target after release: fully open for Visible, otherwise closed. It is always 0 when
        /// not Deletable.
        /// </summary>
        private int GetDeleteBtnAnchorX(DeleteBtnMode mode)
        {
            if (Deletable)
            {
                if (mode == DeleteBtnMode.Visible)
                {
                    return -DeleteBtnFullSpaceX;
                }
            }
            return 0;
        }

        private void AnimateOffsetChange(int newValue, Action? completionHandler)
        {
            // Each frame writes the interpolated value into offsetX and relayouts, so the content
            // slides toward newValue.
            var animation = new CustomAnimation(offsetX, newValue, (value) =>
            {
                offsetX = value;
                RequestLayout();
            })
            {
                Duration = 100
            };
            if (completionHandler != null)
            {
                animation.AnimationEnd += (a, b) =>
                {
                    completionHandler();
                };
            }
            StartAnimation(animation);
        }

        private void OnDeleteBtnActivivated()
        {
            DeleteBtnActivated?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Event handlers

        private void DeleteBtn_Click(object? sender, EventArgs e)
        {
            // Clicks are ignored mid-swipe, or while less than half the button is uncovered.
            if (swiping || GetDeleteBtnMode() == DeleteBtnMode.Hidden)
            {
                return;
            }

            OnDeleteBtnActivivated();
        }

        /// <summary>
        /// Down is recorded but not claimed, so the content still receives the touch. Once a Move
        /// turns into a swipe, returning true takes the rest of the gesture from the child.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    HandleTouchBegin(e.RawX, e.RawY);
                    break;

                case MotionEventActions.Move:
                    return HandleTouchMoved(e.RawX, e.RawY);

                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    HandleTouchEnded();
                    break;
            }
            return false;
        }

        /// <summary>
        /// Reached when no child consumed the touch. Returning true on Down keeps the following
        /// events of the gesture coming here.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    HandleTouchBegin(e.RawX, e.RawY);
                    return true;

                case MotionEventActions.Move:
                    return HandleTouchMoved(e.RawX, e.RawY);

                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    HandleTouchEnded();
                    break;
            }
            return swiping;
        }

        private void HandleTouchBegin(float rawX, float rawY)
        {
            // All three positions start at the Down point, so the first move's difference is
            // measured from it.
            initialRawX = rawX0 = rawX1 = rawX;
        }

        private bool HandleTouchMoved(float rawX, float rawY)
        {
            rawX0 = rawX1;
            rawX1 = rawX;

            // Swiping latches: once the slop is passed it is not tested again until Up or Cancel.
            if (!swiping)
            {
                swiping = CanStartDrag(rawX);
            }

            if (swiping)
            {
                // Stops ancestors, such as a scrolling list, from intercepting the rest of the
                // gesture. HandleTouchEnded releases this.
                Parent.RequestDisallowInterceptTouchEvent(true);

                // Only this event's increment is applied, not the distance since Down. E.g. with a
                // slop of 16, Down at 300, then moves to 290 and 280: the second move starts the
                // swipe and shifts offsetX by 280 - 290 = -10.
                var diff = rawX1 - rawX0;
                var newValue = (int)Math.Round(offsetX + diff);

                offsetX = GetCorrectedOffsetX(newValue);
                RequestLayout();

                SwipeStarted?.Invoke(this, EventArgs.Empty);
            }

            return swiping;
        }

        private void HandleTouchEnded()
        {
            // A gesture that never passed the slop leaves the offset untouched and raises no
            // events, so plain taps reach the content.
            if (!swiping)
            {
                return;
            }

            Parent.RequestDisallowInterceptTouchEvent(false);
            swiping = false;

            var mode = GetDeleteBtnMode();
            var newValue = GetDeleteBtnAnchorX(mode);

            // When the offset already sits at the snap target, SwipeEnded fires at once instead of
            // after an animation.
            if (offsetX == newValue)
            {
                OnSwipeEnded();
                return;
            }

            AnimateOffsetChange(newValue, OnSwipeEnded);
        }

        private void OnSwipeEnded()
        {
            SwipeEnded?.Invoke(this, EventArgs.Empty);
        }

        private bool CanStartDrag(float rawX)
        {
            var delta = Math.Abs(rawX - initialRawX);
            return delta > touchSlop;
        }

        #endregion

        #region Inner types

        private class CustomAnimation : Animation
        {
            private readonly int startValue;
            private readonly int endValue;
            private readonly Action<int> handler;

            public CustomAnimation(int startValue, int endValue, Action<int> handler)
            {
                this.startValue = startValue;
                this.endValue = endValue;
                this.handler = handler;
            }

            protected override void ApplyTransformation(float interpolatedTime, Transformation? t)
            {
                // interpolatedTime runs from 0 to 1, and the int cast truncates toward zero. E.g.
                // going from -228 to 0, a time of 0.5 gives -114. The Transformation is left
                // unchanged, so only the offset callback moves anything.
                var value = (int)(startValue + (endValue - startValue) * interpolatedTime);
                handler?.Invoke(value);
            }
        }

        #endregion
    }
}
