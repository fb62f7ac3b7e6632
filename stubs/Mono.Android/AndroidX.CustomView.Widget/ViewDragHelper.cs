// Stand-in for AndroidX.CustomView.Widget.ViewDragHelper: dragging needs a moving finger, which
// the stand-in's taps are not; it keeps its callback and never captures a view.
using Android.Runtime;
using Android.Views;

namespace AndroidX.CustomView.Widget
{
	[Register("androidx/customview/widget/ViewDragHelper", DoNotGenerateAcw = true)]
	public class ViewDragHelper : Java.Lang.Object
	{
		public const int EdgeLeft = 1;
		public const int EdgeRight = 2;
		public const int EdgeTop = 4;
		public const int EdgeBottom = 8;
		public const int EdgeAll = 15;
		public const int StateIdle = 0;
		public const int StateDragging = 1;
		public const int StateSettling = 2;

		readonly Callback callback;

		ViewDragHelper(Callback callback)
		{
			this.callback = callback;
		}

		public static ViewDragHelper Create(ViewGroup forParent, Callback cb) => new ViewDragHelper(cb);

		/// <summary>
		/// The sensitivity is ignored here, while AndroidX scales its touch slop by it.
		/// </summary>
		public static ViewDragHelper Create(ViewGroup forParent, float sensitivity, Callback cb) => new ViewDragHelper(cb);

		public int ViewDragState => StateIdle;
		public View CapturedView => null;
		public void SetEdgeTrackingEnabled(int edgeFlags) { }
		public int EdgeSize { get; set; }
		/// <summary>
		/// False: no drag starts at an edge, as the stand-in drags nothing.
		/// </summary>
		public bool IsEdgeTouched(int edges, int pointerId) => false;
		/// <summary>
		/// Never intercepts, so touches pass on to the children, where AndroidX intercepts once a
		/// drag has been captured.
		/// </summary>
		public bool ShouldInterceptTouchEvent(MotionEvent ev) => false;
		public void ProcessTouchEvent(MotionEvent ev) { }
		public bool ContinueSettling(bool deferCallbacks) => false;
		public bool SmoothSlideViewTo(View child, int finalLeft, int finalTop) => false;
		public bool SettleCapturedViewAt(int finalLeft, int finalTop) => false;
		public void Abort() { }
		public void Cancel() { }

		[Register("androidx/customview/widget/ViewDragHelper$Callback", DoNotGenerateAcw = true)]
		public abstract class Callback : Java.Lang.Object
		{
			public abstract bool TryCaptureView(View child, int pointerId);
			public virtual int ClampViewPositionHorizontal(View child, int left, int dx) => 0;
			public virtual int ClampViewPositionVertical(View child, int top, int dy) => 0;
			public virtual int GetViewHorizontalDragRange(View child) => 0;
			public virtual int GetViewVerticalDragRange(View child) => 0;
			public virtual void OnViewReleased(View releasedChild, float xvel, float yvel) { }
			public virtual void OnViewPositionChanged(View changedView, int left, int top, int dx, int dy) { }
			public virtual void OnViewDragStateChanged(int state) { }
			public virtual void OnEdgeDragStarted(int edgeFlags, int pointerId) { }
		}
	}
}
