// Stand-in for AndroidX.ViewPager.Widget.ViewPager and PagerAdapter: at its first layout (posted
// after the adapter is set) and on every change later, the pager asks its adapter for the current
// page and its neighbours within OffscreenPageLimit (InstantiateItem), destroys the pages out of
// that window, and shows the current one; changing the page tells its listeners.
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
		readonly SortedDictionary<int, Java.Lang.Object> pages = new();
		readonly List<IOnPageChangeListener> listeners = new();
		int currentItem;
		bool laidOut;
		bool layoutScheduled;

		public ViewPager(Context context) : this(context, null) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public event EventHandler<PageSelectedEventArgs> PageSelected;

		public PagerAdapter Adapter
		{
			get => adapter;
			set {
				if (adapter != null) {
					adapter.Changed -= DataSetChanged;
					foreach (var page in pages)
						adapter.DestroyItem(this, page.Key, page.Value);
				}
				pages.Clear();
				adapter = value;
				currentItem = 0;
				laidOut = false;
				if (adapter != null) {
					adapter.Changed += DataSetChanged;
					ScheduleLayout();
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

		/// <summary>
		/// Kept as given, so a 0 here makes only the current page; the library raises any value
		/// below 1 to 1.
		/// </summary>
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
			// smoothScroll is ignored, and the page switches at once.
			if (laidOut)
				Populate(false);
			// Listeners get only OnPageSelected here; OnPageScrolled and OnPageScrollStateChanged
			// are never called, unlike the library, which reports the scroll.
			foreach (var l in listeners.ToList())
				l.OnPageSelected(item);
			PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
		}

		public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);
		public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => listeners.Remove(listener);
		public void ClearOnPageChangeListeners() => listeners.Clear();

		void ScheduleLayout()
		{
			if (layoutScheduled)
				return;
			layoutScheduled = true;
			Post(() => {
				layoutScheduled = false;
				laidOut = true;
				Populate(false);
			});
		}

		void DataSetChanged()
		{
			if (laidOut)
				Populate(true);
		}

		/// <summary>Pages the adapter no longer places (PositionNone) and pages out of the window go; the window's missing pages are made.</summary>
		void Populate(bool dataSetChanged)
		{
			if (adapter == null)
				return;
			if (currentItem >= adapter.Count)
				currentItem = Math.Max(0, adapter.Count - 1);
			int first = currentItem - OffscreenPageLimit, last = Math.Min(currentItem + OffscreenPageLimit, adapter.Count - 1);
			adapter.StartUpdate(this);
			foreach (var page in pages.ToList()) {
				// Any GetItemPosition result other than PositionNone leaves the page under its old
				// key; the library moves a page to the new position returned for it.
				if (page.Key < first || page.Key > last || (dataSetChanged && adapter.GetItemPosition(page.Value) == PagerAdapter.PositionNone)) {
					adapter.DestroyItem(this, page.Key, page.Value);
					pages.Remove(page.Key);
				}
			}
			for (int i = Math.Max(0, first); i <= last; i++)
				if (!pages.ContainsKey(i))
					pages[i] = adapter.InstantiateItem(this, i);
			adapter.FinishUpdate(this);
		}

		/// <summary>The views of the page shown now.</summary>
		IEnumerable<View> CurrentPageViews()
		{
			if (adapter == null || !pages.TryGetValue(currentItem, out var page))
				return Enumerable.Empty<View>();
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
