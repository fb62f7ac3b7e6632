// Stand-in for AndroidX.RecyclerView.Widget.RecyclerView: it asks its adapter for the item count,
// view types, view holders and their binding, and keeps a child view for every item (there is no
// screen to fill, so all items are laid out). Changes the adapter announces lay it out again on the
// main looper.
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
	[Register("androidx/recyclerview/widget/RecyclerView", DoNotGenerateAcw = true)]
	public partial class RecyclerView : ViewGroup
	{
		public const int NoPosition = -1;
		public const int Horizontal = 0;
		public const int Vertical = 1;
		public const int ScrollStateIdle = 0;
		public const int ScrollStateDragging = 1;
		public const int ScrollStateSettling = 2;

		Adapter adapter;
		readonly Observer observer;
		readonly List<ViewHolder> holders = new();
		readonly List<ItemDecoration> decorations = new();
		readonly List<OnScrollListener> scrollListeners = new();
		bool layoutScheduled;

		public RecyclerView(Context context) : this(context, null) { }
		public RecyclerView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public RecyclerView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			observer = new Observer(this);
		}
		protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			observer = new Observer(this);
		}

		public event EventHandler<ScrollChangeEventArgs> ScrollChange;

		public LayoutManager GetLayoutManager() => layoutManager;
		LayoutManager layoutManager;

		public virtual void SetLayoutManager(LayoutManager layout)
		{
			layoutManager = layout;
			if (layout != null)
				layout.RecyclerView = this;
			ScheduleLayout();
		}

		public Adapter GetAdapter() => adapter;

		public virtual void SetAdapter(Adapter adapter)
		{
			if (this.adapter != null) {
				this.adapter.UnregisterAdapterDataObserver(observer);
				this.adapter.OnDetachedFromRecyclerView(this);
			}
			this.adapter = adapter;
			if (adapter != null) {
				adapter.RegisterAdapterDataObserver(observer);
				adapter.OnAttachedToRecyclerView(this);
			}
			ScheduleLayout();
		}

		/// <summary>
		/// The second argument is ignored and the swap is a plain SetAdapter, where the library
		/// uses it to decide whether the old views are recycled.
		/// </summary>
		public void SwapAdapter(Adapter adapter, bool removeAndRecycleExistingViews) => SetAdapter(adapter);

		public ItemAnimator GetItemAnimator() => itemAnimator;
		ItemAnimator itemAnimator;
		public void SetItemAnimator(ItemAnimator animator) => itemAnimator = animator;

		public bool HasFixedSize { get; set; }
		public void SetHasFixedSize(bool hasFixedSize) => HasFixedSize = hasFixedSize;
		/// <summary>
		/// Does nothing here, and this stub still lays out on every adapter change; the library
		/// holds back layout while it is suppressed.
		/// </summary>
		public void SuppressLayout(bool suppress) { }
		public bool LayoutFrozen { get; set; }
		/// <summary>
		/// Never leaves ScrollStateIdle here, and nothing calls the scroll listeners or
		/// ScrollChange, unlike the library, which reports scrolling.
		/// </summary>
		public int ScrollState { get; private set; }
		public void SetItemViewCacheSize(int size) { }
		public void SetRecycledViewPool(RecycledViewPool pool) { }
		/// <summary>
		/// Each call returns a new, empty pool, unlike the library, which returns the same pool
		/// every time.
		/// </summary>
		public RecycledViewPool GetRecycledViewPool() => new RecycledViewPool();

		public void AddItemDecoration(ItemDecoration decor) => decorations.Add(decor);
		public void AddItemDecoration(ItemDecoration decor, int index) => decorations.Insert(index, decor);
		public void RemoveItemDecoration(ItemDecoration decor) => decorations.Remove(decor);
		public int ItemDecorationCount => decorations.Count;
		public ItemDecoration GetItemDecorationAt(int index) => decorations[index];

		public void AddOnScrollListener(OnScrollListener listener) => scrollListeners.Add(listener);
		public void RemoveOnScrollListener(OnScrollListener listener) => scrollListeners.Remove(listener);
		public void ClearOnScrollListeners() => scrollListeners.Clear();

		public void ScrollToPosition(int position) => layoutManager?.ScrollToPosition(position);
		public void SmoothScrollToPosition(int position) => ScrollToPosition(position);
		public void SmoothScrollBy(int dx, int dy) => ScrollBy(dx, dy);

		public override void ScrollTo(int x, int y)
		{
		}

		public ViewHolder FindViewHolderForAdapterPosition(int position) => holders.FirstOrDefault(h => h.Position == position);
		public ViewHolder FindViewHolderForLayoutPosition(int position) => FindViewHolderForAdapterPosition(position);
		public ViewHolder FindContainingViewHolder(View view)
		{
			for (var v = view; v != null; v = v.Parent as View)
				if (v.Parent == this)
					return GetChildViewHolder(v);
			return null;
		}
		public ViewHolder GetChildViewHolder(View child) => holders.FirstOrDefault(h => h.ItemView == child);
		public int GetChildAdapterPosition(View child) => GetChildViewHolder(child)?.Position ?? NoPosition;
		public int GetChildLayoutPosition(View child) => GetChildAdapterPosition(child);
		/// <summary>
		/// The child's bounds with its margins (the stand-in adds no decoration insets).
		/// </summary>
		public void GetDecoratedBoundsWithMargins(View view, Android.Graphics.Rect outBounds)
		{
			var lp = view.LayoutParameters as ViewGroup.MarginLayoutParams;
			outBounds.Set(view.Left - (lp?.LeftMargin ?? 0), view.Top - (lp?.TopMargin ?? 0), view.Right + (lp?.RightMargin ?? 0), view.Bottom + (lp?.BottomMargin ?? 0));
		}
		/// <summary>
		/// Always null here; the library returns the topmost child whose bounds hold the point.
		/// </summary>
		public View FindChildViewUnder(float x, float y) => null;

		public void InvalidateItemDecorations() { }
		/// <summary>
		/// Both are fixed at false here; the library reports true during layout and while its item
		/// animator runs.
		/// </summary>
		public bool IsComputingLayout => false;
		public bool IsAnimating => false;

		internal void ScheduleLayout()
		{
			if (layoutScheduled)
				return;
			layoutScheduled = true;
			Post(() => {
				layoutScheduled = false;
				LayoutItems();
			});
		}

		/// <summary>One child for every item of the adapter: holders are made and bound in order.</summary>
		void LayoutItems()
		{
			foreach (var holder in holders) {
				if (holder.ItemView.Parent == this)
					RemoveView(holder.ItemView);
				adapter?.OnViewRecycled(holder);
			}
			holders.Clear();
			if (adapter == null || layoutManager == null)
				return;
			int count = adapter.ItemCount;
			for (int position = 0; position < count; position++) {
				int type = adapter.GetItemViewType(position);
				var holder = adapter.OnCreateViewHolder(this, type);
				holder.ItemViewType = type;
				holder.Position = position;
				holder.OwnerRecyclerView = this;
				holder.BindingAdapter = adapter;
				adapter.OnBindViewHolder(holder, position, new List<Java.Lang.Object>());
				holders.Add(holder);
				if (holder.ItemView.Parent is ViewGroup old)
					old.RemoveView(holder.ItemView);
				AddView(holder.ItemView, holder.ItemView.LayoutParameters ?? new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
				adapter.OnViewAttachedToWindow(holder);
			}
			layoutManager.OnLayoutCompleted(new State { ItemCount = count });
		}

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

		sealed class Observer : AdapterDataObserver
		{
			readonly RecyclerView recyclerView;
			public Observer(RecyclerView recyclerView) { this.recyclerView = recyclerView; }
			public override void OnChanged() => recyclerView.ScheduleLayout();
			public override void OnItemRangeChanged(int positionStart, int itemCount) => recyclerView.ScheduleLayout();
			public override void OnItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => recyclerView.ScheduleLayout();
			public override void OnItemRangeInserted(int positionStart, int itemCount) => recyclerView.ScheduleLayout();
			public override void OnItemRangeRemoved(int positionStart, int itemCount) => recyclerView.ScheduleLayout();
			public override void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) => recyclerView.ScheduleLayout();
		}

		[Register("androidx/recyclerview/widget/RecyclerView$LayoutParams", DoNotGenerateAcw = true)]
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
			/// <summary>
			/// Always -1 here; the library gives the adapter position of the view's holder.
			/// </summary>
			public int ViewAdapterPosition => -1;
		}

		[Register("androidx/recyclerview/widget/RecyclerView$State", DoNotGenerateAcw = true)]
		public class State : Java.Lang.Object
		{
			public int ItemCount { get; internal set; }
			/// <summary>
			/// Always false here, as this stub has no pre-layout pass for predictive animations.
			/// </summary>
			public bool IsPreLayout => false;
			public bool WillRunPredictiveAnimations() => false;
		}

		[Register("androidx/recyclerview/widget/RecyclerView$RecycledViewPool", DoNotGenerateAcw = true)]
		public class RecycledViewPool : Java.Lang.Object
		{
			public void SetMaxRecycledViews(int viewType, int max) { }
		}
	}
}
