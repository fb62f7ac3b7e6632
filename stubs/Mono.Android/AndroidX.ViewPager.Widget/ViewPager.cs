// Stand-in for AndroidX.ViewPager.Widget.ViewPager and PagerAdapter: the pager asks its adapter for
// every page (InstantiateItem) and shows the current one; changing the page tells its listeners.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
	[Register("androidx/viewpager/widget/ViewPager", DoNotGenerateAcw = true)]
	public class ViewPager : ViewGroup
	{
		static ViewPager()
		{
			var children = Android.Host.Device.VisibleChildrenOf;
			Android.Host.Device.VisibleChildrenOf = v => v is ViewPager pager ? pager.CurrentPageViews() : children(v);
		}

		PagerAdapter adapter;
		readonly List<Java.Lang.Object> pages = new();
		readonly List<IOnPageChangeListener> listeners = new();
		int currentItem;

		public ViewPager(Context context) : this(context, null) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public event EventHandler<PageSelectedEventArgs> PageSelected;

		public PagerAdapter Adapter
		{
			get => adapter;
			set {
				if (adapter != null) {
					adapter.Changed -= Populate;
					for (int i = 0; i < pages.Count; i++)
						adapter.DestroyItem(this, i, pages[i]);
				}
				pages.Clear();
				adapter = value;
				currentItem = 0;
				if (adapter != null) {
					adapter.Changed += Populate;
					Populate();
				}
				AdapterChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		internal event EventHandler AdapterChanged;

		public int CurrentItem
		{
			get => currentItem;
			set => SetCurrentItem(value, true);
		}

		public int OffscreenPageLimit { get; set; } = 1;
		public int PageMargin { get; set; }

		public void SetCurrentItem(int item, bool smoothScroll)
		{
			if (adapter == null || adapter.Count == 0)
				return;
			item = Math.Clamp(item, 0, adapter.Count - 1);
			if (item == currentItem)
				return;
			currentItem = item;
			foreach (var l in listeners.ToList())
				l.OnPageSelected(item);
			PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
		}

		public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);
		public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => listeners.Remove(listener);
		public void ClearOnPageChangeListeners() => listeners.Clear();

		void Populate()
		{
			if (adapter == null)
				return;
			adapter.StartUpdate(this);
			for (int i = pages.Count; i < adapter.Count; i++)
				pages.Add(adapter.InstantiateItem(this, i));
			while (pages.Count > adapter.Count) {
				adapter.DestroyItem(this, pages.Count - 1, pages[^1]);
				pages.RemoveAt(pages.Count - 1);
			}
			adapter.FinishUpdate(this);
			if (currentItem >= adapter.Count)
				currentItem = Math.Max(0, adapter.Count - 1);
		}

		/// <summary>The views of the page shown now.</summary>
		IEnumerable<View> CurrentPageViews()
		{
			if (adapter == null || currentItem >= pages.Count)
				return Enumerable.Empty<View>();
			var page = pages[currentItem];
			return Children.Where(c => adapter.IsViewFromObject(c, page)).ToList();
		}

		public interface IOnPageChangeListener : IJavaObject
		{
			void OnPageScrollStateChanged(int state);
			void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
			void OnPageSelected(int position);
		}

		public class PageSelectedEventArgs : EventArgs
		{
			public PageSelectedEventArgs(int position) { Position = position; }
			public int Position { get; }
		}
	}

	[Register("androidx/viewpager/widget/PagerAdapter", DoNotGenerateAcw = true)]
	public abstract class PagerAdapter : Java.Lang.Object
	{
		public const int PositionUnchanged = -1;
		public const int PositionNone = -2;

		internal event Action Changed;

		public abstract int Count { get; }
		public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);
		public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.UnsupportedOperationException("Required method instantiateItem was not overridden");
		public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new Java.Lang.UnsupportedOperationException("Required method destroyItem was not overridden");
		public virtual void StartUpdate(ViewGroup container) { }
		public virtual void FinishUpdate(ViewGroup container) { }
		public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
		public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
		public virtual float GetPageWidth(int position) => 1f;
		public virtual void NotifyDataSetChanged() => Changed?.Invoke();
	}
}
