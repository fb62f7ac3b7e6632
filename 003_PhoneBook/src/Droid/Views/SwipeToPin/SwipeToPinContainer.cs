/*
 * Hosts one content view that the user drags right to uncover a pin button at its left.
 * swipePercent, from 0 (closed) to 1 (shifted right by SwipeWidth), sets the content's x and the
 * button's alpha and clickability, and is reported to an optional weakly held callback. Drags run
 * through ViewDragHelper and the nested callback, which clamps the content, updates swipePercent
 * while dragging and settles it open or closed on release. ShowPin and HidePin jump between the
 * two states, while HidePinAnimated eases back to closed.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using AndroidX.CustomView.Widget;
using PhoneBook.Droid.Utility;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PhoneBook.Droid.Views.SwipeToPin
{
	public class SwipeToPinContainer<T> : BaseViewGroup where T : View
	{
		public T ContentView { get; private set; }

		public bool IsPinned
		{
			get => pinButton.IsPinned;
			set => pinButton.IsPinned = value;
		}

		public bool IsPinShown { get; private set; }

		private const string logTag = nameof(SwipeToPinContainer<T>);

		/// <summary>
		/// When the content is released without horizontal velocity, it settles open only if it is
		/// past half the swipe width.
		/// </summary>
		private const float swipeThreshold = 0.5f;
		private const int animDuration = 200;
		private const int edgeFlag = ViewDragHelper.EdgeLeft | ViewDragHelper.EdgeRight;

		private static readonly int pinButtonWidth = ViewUtil.DpToPxInt(110);

		private ViewDragHelper viewDragHelper;
		private Rect contentOffset = new Rect();
		private float swipePercent;
		private PinButton pinButton;
		private FloatEvaluator floatEvaluator;
		private WeakReference<ICallback> callbackWeakRef;

		public SwipeToPinContainer(Context context) : base(context)
		{
		}

		public SwipeToPinContainer(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public SwipeToPinContainer(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		public SwipeToPinContainer(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		[PreserveConstructor]
		protected SwipeToPinContainer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public override bool Enabled
		{
			get => base.Enabled;
			set
			{
				// Disabling also hides the pin button and snaps the content closed.
				base.Enabled = value;

				ViewUtil.SetVisibility(pinButton, value);

				if (!value)
				{
					HidePin();
				}
			}
		}

		private void UpdatePinButton()
		{
			pinButton.Alpha = swipePercent;
			// The button can only be tapped while some part of it is uncovered.
			pinButton.Clickable = pinButton.Focusable = swipePercent > 0;
		}

		private int MinContentX => PaddingLeft + contentOffset.Left;

		private int ContentY => PaddingTop + contentOffset.Top;

		/// <summary>
		/// This is the distance the content travels from closed to open; with a 220 px button and
		/// 20 px left padding it is 200 px, and it is never negative.
		/// </summary>
		private int SwipeWidth => Math.Max(0, pinButtonWidth - PaddingLeft);

		private int CalculateContentX()
		{
			return MinContentX + (int) Math.Round(SwipeWidth * swipePercent);
		}

		protected override void Initialize()
		{
			base.Initialize();

			viewDragHelper = ViewDragHelper.Create(this, new ViewDragCallback(this));
			viewDragHelper.SetEdgeTrackingEnabled(edgeFlag);

			pinButton = new PinButton(Context);
			pinButton.Click += PinButton_Click;
			AddView(pinButton);

			UpdatePinButton();
		}

		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
			base.OnSizeChanged(w, h, oldw, oldh);

			// An edge size equal to the full width makes a touch anywhere count as an edge touch,
			// so the edge test in TryCaptureView accepts drags that start at any point.
			viewDragHelper.EdgeSize = w;
		}

		/// <summary>
		/// In the measure pass, the content gets the width left after padding and offsets, and the
		/// button is sized pinButtonWidth by the content's height. In the layout pass, the content
		/// goes to its swiped x and the button to the offset's left edge.
		/// </summary>
		protected override Size MeasureAndLayout(Size size, bool needLayout)
		{
			var width = size.Width;
			var height = ContentY;

			var contentHeight = 0;

			if (ContentView != null)
			{
				if (needLayout)
				{
					var contentX = CalculateContentX();
					ViewUtil.Layout(ContentView, contentX, height);
				}
				else
				{
					ViewUtil.Measure(ContentView, width - PaddingLeft - PaddingRight - contentOffset.Left - contentOffset.Right);
				}

				contentHeight = ContentView.MeasuredHeight;
			}

			if (ViewUtil.IsVisible(pinButton))
			{
				if (needLayout)
				{
					ViewUtil.Layout(pinButton, contentOffset.Left, height);
				}
				else
				{
					ViewUtil.SetMeasuredSize(pinButton, pinButtonWidth, contentHeight);
				}
			}

			height += contentHeight;

			height += contentOffset.Bottom + PaddingBottom;

			return new Size(width, height);
		}

		/// <summary>
		/// Runs each frame while ViewDragHelper settles the released content, and keeps requesting
		/// frames until the settling finishes.
		/// </summary>
		public override void ComputeScroll()
		{
			UpdatePinButton();

			if (viewDragHelper.ContinueSettling(true))
			{
				PostInvalidateOnAnimation();
			}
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

		public void ShowPin()
		{
			// Jumps straight to fully open; the layout request lets MeasureAndLayout move the
			// content to its open x.
			if (Enabled && swipePercent < 1)
			{
				swipePercent = 1;

				UpdatePinButton();

				Invalidate();
				RequestLayout();

				OnSwipePercentChanged();

				IsPinShown = true;
			}
		}

		public void HidePinAnimated(Action completionHandler = null)
		{
			if (swipePercent > 0)
			{
				// Each frame interpolates from the starting percent down to 0 (a start of 0.8 at
				// fraction 0.25 gives 0.6) and moves the content directly rather than relaying
				// out.
				var scrollPercentInitial = swipePercent;
				var animEnded = false;

				var anim = new LinearAnimation((fraction) =>
				{
					if (animEnded) return;

					floatEvaluator ??= new FloatEvaluator();

					swipePercent = (float) floatEvaluator.Evaluate(fraction, scrollPercentInitial, 0);

					UpdatePinButton();

					var contentX = CalculateContentX();
					ViewUtil.Move(ContentView, contentX, ContentView.Top);

					OnSwipePercentChanged();
				})
				{
					Duration = animDuration
				};

				anim.AnimationEnd += (a, b) =>
				{
					// The flag stops frames that arrive after the end from overwriting the reset
					// done by HidePin.
					animEnded = true;
					HidePin();
					completionHandler?.Invoke();
				};

				StartAnimation(anim);
			}
		}

		public void HidePin()
		{
			if (swipePercent > 0)
			{
				swipePercent = 0;

				UpdatePinButton();

				Invalidate();
				RequestLayout();

				OnSwipePercentChanged();

				IsPinShown = false;
			}
		}

		public void SetContentOffset(Rect offset)
		{
			contentOffset = offset ?? new Rect();

			Invalidate();
			RequestLayout();
		}

		private void PinButton_Click(object sender, EventArgs e)
		{
			// The pin action callback runs only after the content has slid back to closed.
			HidePinAnimated(OnPinOrUnpin);
		}

		private void OnSwipePercentChanged()
		{
			if (TryGetCallback(out var cb))
			{
				cb.OnSwipePercentChanged(swipePercent);
			}
		}

		private void OnSwipeStarted()
		{
			if (TryGetCallback(out var cb))
			{
				cb.OnSwipeStarted();
			}
		}

		private void OnSwipeEnded()
		{
			if (TryGetCallback(out var cb))
			{
				cb.OnSwipeEnded();
			}
		}

		private void OnPinOrUnpin()
		{
			if (TryGetCallback(out var cb))
			{
				cb.OnPinOrUnpin();
			}
		}

		private bool TryGetCallback(out ICallback callback)
		{
			if (callbackWeakRef == null)
			{
				callback = null;
				return false;
			}

			return callbackWeakRef.TryGetTarget(out callback);
		}

		public void SetCallback(ICallback callback)
		{
			if (callback == null)
			{
				callbackWeakRef = null;
				return;
			}

			// Held weakly so this view does not keep the callback alive; once it has been
			// collected, notifications are skipped.
			callbackWeakRef = new WeakReference<ICallback>(callback);
		}

		public interface ICallback
		{
			void OnSwipePercentChanged(float percent);
			void OnSwipeStarted();
			void OnSwipeEnded();
			void OnPinOrUnpin();
		}

		public override bool OnInterceptTouchEvent(MotionEvent ev)
		{
			if (Enabled)
			{
				return viewDragHelper.ShouldInterceptTouchEvent(ev);
			}

			return base.OnInterceptTouchEvent(ev);
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (Enabled)
			{
				viewDragHelper.ProcessTouchEvent(e);
				// Returning true keeps the rest of the gesture coming here so the drag helper can
				// follow it.
				return true;
			}

			return base.OnTouchEvent(e);
		}

		public class ViewDragCallback : ViewDragHelper.Callback
		{
			private readonly SwipeToPinContainer<T> reference;

			public ViewDragCallback(SwipeToPinContainer<T> reference)
			{
				this.reference = reference;
			}

			public override bool TryCaptureView(View child, int pointerId)
			{
				// Only the content view can be captured, and only after an edge touch; a capture
				// tells the callback that a swipe began.
				var captureView = child == reference.ContentView && reference.viewDragHelper.IsEdgeTouched(edgeFlag, pointerId);

				if (captureView)
				{
					reference.OnSwipeStarted();
				}

				return captureView;
			}

			[SuppressMessage("ReSharper", "RedundantNameQualifier")]
			public override int ClampViewPositionHorizontal(View child, int left, int dx)
			{
				// Keeps the content between its closed and fully open positions.
				return Math.Max(reference.MinContentX, Math.Min(left, reference.MinContentX + reference.SwipeWidth));
			}

			public override int ClampViewPositionVertical(View child, int top, int dy)
			{
				return reference.ContentY;
			}

			public override void OnViewPositionChanged(View changedView, int left, int top, int dx, int dy)
			{
				// swipePercent is the dragged distance over SwipeWidth, clamped to 0..1: with a
				// SwipeWidth of 200 and the content 150 px past MinContentX, it becomes 0.75.
				base.OnViewPositionChanged(changedView, left, top, dx, dy);

				// Raw calculation
				reference.swipePercent = Math.Min(1,
					Math.Max(0, (float) (left - reference.MinContentX) / reference.SwipeWidth));

				reference.UpdatePinButton();

				reference.OnSwipePercentChanged();
			}

			public override int GetViewHorizontalDragRange(View child)
			{
				if (reference.Enabled && reference.ContentView == child)
				{
					// We should either return 0 or greater than 0 to allow swiping gesture
					return 1; 
				}

				return 0;
			}

			public override int GetViewVerticalDragRange(View child)
			{
				return 0; // no vertical dragging
			}

			public override void OnViewReleased(View releasedChild, float xvel, float yvel)
			{
				// A leftward fling always closes and a rightward one always opens; only a release
				// at rest uses the threshold, so 0.6 opens and 0.4 closes. IsPinShown is set
				// before settling finishes.
				bool pinClosed;

				if (xvel < 0)
				{
					pinClosed = false;
				}
				else if (xvel > 0)
				{
					pinClosed = true;
				}
				else // xvel == 0
				{
					pinClosed = reference.swipePercent > swipeThreshold;
				}

				var contentX = pinClosed
					? reference.MinContentX + reference.SwipeWidth
					: reference.MinContentX;

				var contentY = reference.ContentY;

				// Settling continues in ComputeScroll, so a frame is requested only if the content
				// still has to move.
				if (reference.viewDragHelper.SettleCapturedViewAt(contentX, contentY))
				{
					reference.PostInvalidateOnAnimation();
				}

				reference.IsPinShown = pinClosed;

				reference.OnSwipeEnded();
			}
		}
	}
}
