// Stand-in for Google.Android.Material.Tabs.TabLayout: a row of tabs; set up with a pager it has a
// tab for each page and follows the pager's page (and a tap on a tab turns the pager).
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Tabs
{
	[Register("com/google/android/material/tabs/TabLayout", DoNotGenerateAcw = true)]
	public class TabLayout : HorizontalScrollView
	{
		readonly LinearLayout strip;
		AndroidX.ViewPager.Widget.ViewPager pager;

		public TabLayout(Context context) : this(context, null) { }
		public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			strip = new LinearLayout(context);
			AddView(strip);
		}
		protected TabLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int TabCount => strip.ChildCount;

		public int SelectedTabPosition { get; private set; } = -1;

		public Drawable SelectedTabIndicator { get; private set; }

		public void SetSelectedTabIndicator(Drawable indicator) => SelectedTabIndicator = indicator;
		public void SetSelectedTabIndicatorHeight(int height) { }
		public void SetSelectedTabIndicatorColor(int color) { }
		public void SetTabTextColors(int normalColor, int selectedColor) { }
		public int TabMode { get; set; }
		public int TabGravity { get; set; }

		public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager) => SetupWithViewPager(viewPager, true);

		/// <summary>
		/// autoRefresh is ignored: tabs are rebuilt when the pager gets a new adapter but not on
		/// its NotifyDataSetChanged, and a later call adds handlers without removing those on the
		/// earlier pager.
		/// </summary>
		public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager, bool autoRefresh)
		{
			pager = viewPager;
			if (viewPager == null)
				return;
			viewPager.PageSelected += (s, e) => Select(e.Position);
			viewPager.AdapterChanged += (s, e) => Populate();
			Populate();
		}

		void Populate()
		{
			strip.RemoveAllViews();
			var adapter = pager?.Adapter;
			for (int i = 0; adapter != null && i < adapter.Count; i++) {
				int position = i;
				var tab = new TextView(Context) { Text = adapter.GetPageTitleFormatted(i)?.ToString(), Clickable = true };
				tab.Click += (s, e) => pager.SetCurrentItem(position, true);
				strip.AddView(tab);
			}
			Select(pager?.CurrentItem ?? -1);
		}

		void Select(int position)
		{
			SelectedTabPosition = position;
			for (int i = 0; i < strip.ChildCount; i++)
				strip.GetChildAt(i).Selected = i == position;
		}
	}
}
