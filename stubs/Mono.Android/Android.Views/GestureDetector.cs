// Stand-in for Android.Views.GestureDetector and ScaleGestureDetector: they keep their listener;
// the stand-in's touches are taps, so a tap (down, then up) is reported as down and single tap up.
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
	[Register("android/view/GestureDetector", DoNotGenerateAcw = true)]
	public class GestureDetector : Java.Lang.Object
	{
		readonly IOnGestureListener listener;

		public GestureDetector(Context context, IOnGestureListener listener)
		{
			this.listener = listener;
		}

		public bool IsLongpressEnabled { get; set; } = true;

		/// <summary>
		/// Only Down and Up reach the listener, as OnDown and OnSingleTapUp; unlike Android, no
		/// show press, long press, scroll or fling is ever reported.
		/// </summary>
		public bool OnTouchEvent(MotionEvent ev) => ev.ActionMasked switch {
			MotionEventActions.Down => listener.OnDown(ev),
			MotionEventActions.Up => listener.OnSingleTapUp(ev),
			_ => false,
		};

		public interface IOnGestureListener : IJavaObject
		{
			bool OnDown(MotionEvent e);
			bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
			void OnLongPress(MotionEvent e);
			bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
			void OnShowPress(MotionEvent e);
			bool OnSingleTapUp(MotionEvent e);
		}

		public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
		{
			public virtual bool OnDown(MotionEvent e) => false;
			public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
			public virtual void OnLongPress(MotionEvent e) { }
			public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;
			public virtual void OnShowPress(MotionEvent e) { }
			public virtual bool OnSingleTapUp(MotionEvent e) => false;
		}
	}

	[Register("android/view/ScaleGestureDetector", DoNotGenerateAcw = true)]
	public class ScaleGestureDetector : Java.Lang.Object
	{
		/// <summary>
		/// Drops the listener, so no scale callback ever runs, unlike Android.
		/// </summary>
		public ScaleGestureDetector(Context context, IOnScaleGestureListener listener)
		{
		}

		public float ScaleFactor => 1f;
		public float FocusX => 0;
		public float FocusY => 0;
		public bool IsInProgress => false;

		/// <summary>One finger makes no pinch: nothing to report.</summary>
		public bool OnTouchEvent(MotionEvent e) => false;

		public interface IOnScaleGestureListener : IJavaObject
		{
			bool OnScale(ScaleGestureDetector detector);
			bool OnScaleBegin(ScaleGestureDetector detector);
			void OnScaleEnd(ScaleGestureDetector detector);
		}

		public class SimpleOnScaleGestureListener : Java.Lang.Object, IOnScaleGestureListener
		{
			public virtual bool OnScale(ScaleGestureDetector detector) => false;
			public virtual bool OnScaleBegin(ScaleGestureDetector detector) => true;
			public virtual void OnScaleEnd(ScaleGestureDetector detector) { }
		}
	}
}
