// Stand-in for RecyclerView's LayoutManager, LinearLayoutManager, GridLayoutManager,
// ItemDecoration, ItemAnimator, OnScrollListener and SmoothScroller: they keep their settings;
// every item is laid out, so the first visible item is the first one.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
	public partial class RecyclerView
	{
		[Register("androidx/recyclerview/widget/RecyclerView$LayoutManager", DoNotGenerateAcw = true)]
		public abstract class LayoutManager : Java.Lang.Object
		{
			internal RecyclerView RecyclerView { get; set; }

			public abstract LayoutParams GenerateDefaultLayoutParams();
			public virtual bool CanScrollVertically() => false;
			public virtual bool CanScrollHorizontally() => false;
			public virtual void OnLayoutChildren(Recycler recycler, State state) { }
			public virtual void OnLayoutCompleted(State state) { }
			public virtual void ScrollToPosition(int position) { }
			public virtual void SmoothScrollToPosition(RecyclerView recyclerView, State state, int position) => ScrollToPosition(position);
			public virtual void StartSmoothScroll(SmoothScroller smoothScroller) { }
			public virtual bool SupportsPredictiveItemAnimations() => false;
			public virtual bool IsAutoMeasureEnabled => true;
			public int ChildCount => RecyclerView?.ChildCount ?? 0;
			public View GetChildAt(int index) => RecyclerView?.GetChildAt(index);
			public int ItemCount => RecyclerView?.GetAdapter()?.ItemCount ?? 0;
			public int Width => RecyclerView?.Width ?? 0;
			public int Height => RecyclerView?.Height ?? 0;
			public int PaddingTop => RecyclerView?.PaddingTop ?? 0;
			public int PaddingBottom => RecyclerView?.PaddingBottom ?? 0;
			public int PaddingLeft => RecyclerView?.PaddingLeft ?? 0;
			public int PaddingRight => RecyclerView?.PaddingRight ?? 0;
			public View FindViewByPosition(int position) => RecyclerView?.FindViewHolderForAdapterPosition(position)?.ItemView;
			public int GetPosition(View view) => RecyclerView?.GetChildAdapterPosition(view) ?? NoPosition;
			public void RequestLayout() => RecyclerView?.ScheduleLayout();
			/// <summary>
			/// The used width and height are passed straight to Measure as measure specs;
			/// RecyclerView instead builds specs from the parent's size, padding, decorations and
			/// the child's layout params.
			/// </summary>
			public virtual void MeasureChild(View child, int widthUsed, int heightUsed) => child.Measure(widthUsed, heightUsed);
			public virtual void MeasureChildWithMargins(View child, int widthUsed, int heightUsed) => child.Measure(widthUsed, heightUsed);
			/// <summary>
			/// Item decoration offsets are not counted here; RecyclerView subtracts or adds the
			/// decoration insets to give the decorated edges.
			/// </summary>
			public int GetDecoratedTop(View child) => child.Top;
			public int GetDecoratedBottom(View child) => child.Bottom;
			public int GetDecoratedMeasuredHeight(View child) => child.MeasuredHeight;
			public int GetDecoratedMeasuredWidth(View child) => child.MeasuredWidth;
		}

		[Register("androidx/recyclerview/widget/RecyclerView$Recycler", DoNotGenerateAcw = true)]
		public sealed class Recycler : Java.Lang.Object
		{
		}

		[Register("androidx/recyclerview/widget/RecyclerView$ItemDecoration", DoNotGenerateAcw = true)]
		public abstract class ItemDecoration : Java.Lang.Object
		{
			public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) { }
			public virtual void OnDraw(Canvas c, RecyclerView parent, State state) { }
			public virtual void OnDrawOver(Canvas c, RecyclerView parent, State state) { }
		}

		[Register("androidx/recyclerview/widget/RecyclerView$ItemAnimator", DoNotGenerateAcw = true)]
		public abstract class ItemAnimator : Java.Lang.Object
		{
			public long AddDuration { get; set; }
			public long ChangeDuration { get; set; }
			public long MoveDuration { get; set; }
			public long RemoveDuration { get; set; }
		}

		[Register("androidx/recyclerview/widget/RecyclerView$OnScrollListener", DoNotGenerateAcw = true)]
		public abstract class OnScrollListener : Java.Lang.Object
		{
			public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
			public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
		}

		[Register("androidx/recyclerview/widget/RecyclerView$SmoothScroller", DoNotGenerateAcw = true)]
		public abstract class SmoothScroller : Java.Lang.Object
		{
			public int TargetPosition { get; set; } = NoPosition;
		}

		public interface IOnItemTouchListener : IJavaObject
		{
			bool OnInterceptTouchEvent(RecyclerView rv, MotionEvent e);
			void OnTouchEvent(RecyclerView rv, MotionEvent e);
			void OnRequestDisallowInterceptTouchEvent(bool disallowIntercept);
		}

		/// <summary>
		/// The listener is neither kept nor called, so no touch ever reaches it; RecyclerView
		/// stores such listeners and routes touches through them.
		/// </summary>
		public void AddOnItemTouchListener(IOnItemTouchListener listener) { }
		public void RemoveOnItemTouchListener(IOnItemTouchListener listener) { }
	}

	[Register("androidx/recyclerview/widget/LinearLayoutManager", DoNotGenerateAcw = true)]
	public class LinearLayoutManager : RecyclerView.LayoutManager
	{
		public const int Horizontal = 0;
		public const int Vertical = 1;

		public LinearLayoutManager(Context context) : this(context, Vertical, false) { }

		public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
		{
			Orientation = orientation;
			ReverseLayout = reverseLayout;
		}

		public int Orientation { get; set; }
		public bool ReverseLayout { get; set; }
		public bool StackFromEnd { get; set; }
		public int InitialPrefetchItemCount { get; set; }
		public int ScrolledToPosition { get; private set; }

		public override RecyclerView.LayoutParams GenerateDefaultLayoutParams() => new RecyclerView.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
		public override bool CanScrollVertically() => Orientation == Vertical;
		public override bool CanScrollHorizontally() => Orientation == Horizontal;
		public override void ScrollToPosition(int position) => ScrolledToPosition = position;
		/// <summary>
		/// The offset is ignored and only the position is recorded, whereas LinearLayoutManager
		/// places the item that many pixels from the start edge.
		/// </summary>
		public void ScrollToPositionWithOffset(int position, int offset) => ScrollToPosition(position);
		public int FindFirstVisibleItemPosition() => ItemCount > 0 ? 0 : RecyclerView.NoPosition;
		public int FindFirstCompletelyVisibleItemPosition() => FindFirstVisibleItemPosition();
		public int FindLastVisibleItemPosition() => ItemCount - 1;
		public int FindLastCompletelyVisibleItemPosition() => ItemCount - 1;
	}

	[Register("androidx/recyclerview/widget/GridLayoutManager", DoNotGenerateAcw = true)]
	public class GridLayoutManager : LinearLayoutManager
	{
		public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }
		public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout) { SpanCount = spanCount; }
		public int SpanCount { get; set; }
		/// <summary>
		/// The lookup is only stored and never asked for span sizes; it starts as null, while
		/// GridLayoutManager starts with a default lookup that gives every item a span of one.
		/// </summary>
		public SpanSizeLookup SpanSizeLookupValue { get; set; }
		public void SetSpanSizeLookup(SpanSizeLookup spanSizeLookup) => SpanSizeLookupValue = spanSizeLookup;

		public abstract class SpanSizeLookup : Java.Lang.Object
		{
			public abstract int GetSpanSize(int position);
		}
	}

	[Register("androidx/recyclerview/widget/LinearSmoothScroller", DoNotGenerateAcw = true)]
	public class LinearSmoothScroller : RecyclerView.SmoothScroller
	{
		public const int SnapToStart = -1;
		public const int SnapToEnd = 1;
		public const int SnapToAny = 0;

		public LinearSmoothScroller(Context context) { }

		protected virtual int VerticalSnapPreference => SnapToAny;
		protected virtual int HorizontalSnapPreference => SnapToAny;
		/// <summary>
		/// This stub divides by Density rather than by the densityDpi that LinearSmoothScroller
		/// uses; at 320 dpi (Density 2.0) that gives 12.5 milliseconds per pixel instead of about
		/// 0.078.
		/// </summary>
		protected virtual float CalculateSpeedPerPixel(Android.Util.DisplayMetrics displayMetrics) => 25f / displayMetrics.Density;
	}

	[Register("androidx/recyclerview/widget/DefaultItemAnimator", DoNotGenerateAcw = true)]
	public class DefaultItemAnimator : RecyclerView.ItemAnimator
	{
		public bool SupportsChangeAnimations { get; set; } = true;
	}
}
