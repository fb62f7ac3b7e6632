// Stand-in for Android.Widget's adapter views: BaseAdapter and ListView, which shows a view for each
// item of its adapter.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	[Register("android/widget/Adapter", DoNotGenerateAcw = true)]
	public interface IAdapter : IJavaObject
	{
		int Count { get; }
		View GetView(int position, View convertView, ViewGroup parent);
	}

	[Register("android/widget/BaseAdapter", DoNotGenerateAcw = true)]
	public abstract class BaseAdapter : Java.Lang.Object, IAdapter
	{
		internal event Action Changed;

		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual int ViewTypeCount => 1;
		public virtual int GetItemViewType(int position) => 0;
		public virtual bool HasStableIds => false;
		public virtual bool IsEmpty => Count == 0;
		public virtual bool IsEnabled(int position) => true;
		public virtual void NotifyDataSetChanged() => Changed?.Invoke();
		public virtual void NotifyDataSetInvalidated() => Changed?.Invoke();
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
		public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object;
	}

	[Register("android/widget/AdapterView", DoNotGenerateAcw = true)]
	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context) { }
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler<ItemClickEventArgs> ItemClick;

		public bool PerformItemClick(View view, int position, long id)
		{
			if (ItemClick == null)
				return false;
			ItemClick(this, new ItemClickEventArgs(this, view, position, id));
			return true;
		}

		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

		public bool PerformItemLongClick(View view, int position, long id)
		{
			if (ItemLongClick == null)
				return false;
			var args = new ItemLongClickEventArgs(true, this, view, position, id);
			ItemLongClick(this, args);
			return args.Handled;
		}

		public class ItemLongClickEventArgs : EventArgs
		{
			public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
			public bool Handled { get; set; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}
	}

	[Register("android/widget/ListView", DoNotGenerateAcw = true)]
	public class ListView : AdapterView
	{
		BaseAdapter adapter;

		public ListView(Context context) : base(context) { }
		public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public BaseAdapter Adapter
		{
			get => adapter;
			set {
				if (adapter != null)
					adapter.Changed -= Populate;
				adapter = value;
				if (adapter != null)
					adapter.Changed += Populate;
				Populate();
			}
		}

		public ChoiceMode ChoiceMode { get; set; }
		public Android.Graphics.Drawables.Drawable Divider { get; set; }
		public int DividerHeight { get; set; }

		/// <summary>
		/// Every item gets a new view each time, with no convertView to reuse, unlike Android,
		/// which builds only the rows in view and recycles them.
		/// </summary>
		void Populate()
		{
			RemoveAllViews();
			if (adapter == null)
				return;
			for (int i = 0; i < adapter.Count; i++) {
				int position = i;
				var view = adapter.GetView(i, null, this);
				view.Click += (s, e) => PerformItemClick(view, position, adapter.GetItemId(position));
				AddView(view);
			}
		}

		/// <summary>
		/// This and the two methods below do nothing in this stub. Android records the checked item
		/// under ChoiceMode, scrolls, or selects the row.
		/// </summary>
		public void SetItemChecked(int position, bool value)
		{
		}

		public void SmoothScrollToPosition(int position)
		{
		}

		public void SetSelection(int position)
		{
		}
	}

	public enum ChoiceMode
	{
		None = 0,
		Single = 1,
		Multiple = 2,
	}
}
