// Stand-in for RecyclerView's Adapter, AdapterDataObserver and ViewHolder.
using Android.Runtime;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
	public partial class RecyclerView
	{
		[Register("androidx/recyclerview/widget/RecyclerView$Adapter", DoNotGenerateAcw = true)]
		public abstract class Adapter : Java.Lang.Object
		{
			readonly List<AdapterDataObserver> observers = new();

			protected Adapter() { }
			protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

			public abstract int ItemCount { get; }
			public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
			public abstract void OnBindViewHolder(ViewHolder holder, int position);
			public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);
			public virtual int GetItemViewType(int position) => 0;
			public virtual long GetItemId(int position) => NoId;
			public bool HasStableIds { get; set; }
			/// <summary>
			/// The flag changes even while observers are registered; RecyclerView throws
			/// IllegalStateException in that case.
			/// </summary>
			public void SetHasStableIds(bool hasStableIds) => HasStableIds = hasStableIds;
			public virtual void OnViewRecycled(Java.Lang.Object holder) { }
			public virtual void OnViewAttachedToWindow(Java.Lang.Object holder) { }
			public virtual void OnViewDetachedFromWindow(Java.Lang.Object holder) { }
			public virtual void OnAttachedToRecyclerView(RecyclerView recyclerView) { }
			public virtual void OnDetachedFromRecyclerView(RecyclerView recyclerView) { }
			public const long NoId = -1;

			public bool HasObservers => observers.Count > 0;
			/// <summary>
			/// Null or an observer that is already registered is added to the list as it is, so a
			/// repeat is told of each change twice; Android's Observable throws instead.
			/// </summary>
			public virtual void RegisterAdapterDataObserver(AdapterDataObserver observer) => observers.Add(observer);
			public virtual void UnregisterAdapterDataObserver(AdapterDataObserver observer) => observers.Remove(observer);

			void Tell(Action<AdapterDataObserver> action)
			{
				foreach (var o in observers.ToList())
					action(o);
			}

			public void NotifyDataSetChanged() => Tell(o => o.OnChanged());
			public void NotifyItemChanged(int position) => Tell(o => o.OnItemRangeChanged(position, 1));
			public void NotifyItemChanged(int position, Java.Lang.Object payload) => Tell(o => o.OnItemRangeChanged(position, 1, payload));
			public void NotifyItemRangeChanged(int positionStart, int itemCount) => Tell(o => o.OnItemRangeChanged(positionStart, itemCount));
			public void NotifyItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => Tell(o => o.OnItemRangeChanged(positionStart, itemCount, payload));
			public void NotifyItemInserted(int position) => Tell(o => o.OnItemRangeInserted(position, 1));
			public void NotifyItemRangeInserted(int positionStart, int itemCount) => Tell(o => o.OnItemRangeInserted(positionStart, itemCount));
			public void NotifyItemRemoved(int position) => Tell(o => o.OnItemRangeRemoved(position, 1));
			public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Tell(o => o.OnItemRangeRemoved(positionStart, itemCount));
			public void NotifyItemMoved(int fromPosition, int toPosition) => Tell(o => o.OnItemRangeMoved(fromPosition, toPosition, 1));
		}

		[Register("androidx/recyclerview/widget/RecyclerView$AdapterDataObserver", DoNotGenerateAcw = true)]
		public abstract class AdapterDataObserver : Java.Lang.Object
		{
			public virtual void OnChanged() { }
			public virtual void OnItemRangeChanged(int positionStart, int itemCount) { }
			public virtual void OnItemRangeChanged(int positionStart, int itemCount, Java.Lang.Object payload) => OnItemRangeChanged(positionStart, itemCount);
			public virtual void OnItemRangeInserted(int positionStart, int itemCount) { }
			public virtual void OnItemRangeRemoved(int positionStart, int itemCount) { }
			public virtual void OnItemRangeMoved(int fromPosition, int toPosition, int itemCount) { }
		}

		[Register("androidx/recyclerview/widget/RecyclerView$ViewHolder", DoNotGenerateAcw = true)]
		public abstract class ViewHolder : Java.Lang.Object
		{
			protected ViewHolder(View itemView)
			{
				ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null");
			}

			protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

			public View ItemView { get; }
			internal int Position { get; set; } = NoPosition;
			internal RecyclerView OwnerRecyclerView { get; set; }
			internal Adapter BindingAdapter { get; set; }
			public int ItemViewType { get; internal set; }
			/// <summary>
			/// These four positions are always equal here, and OldPosition is fixed at NoPosition;
			/// in RecyclerView they can differ while a layout or animation is pending.
			/// </summary>
			public int AdapterPosition => Position;
			public int AbsoluteAdapterPosition => Position;
			public int BindingAdapterPosition => Position;
			public int LayoutPosition => Position;
			public int OldPosition => NoPosition;
			public long ItemId => BindingAdapter?.GetItemId(Position) ?? NoId;
			public bool IsRecyclable { get; private set; } = true;
			public void SetIsRecyclable(bool recyclable) => IsRecyclable = recyclable;
			public Adapter GetBindingAdapter() => BindingAdapter;
		}
	}
}
