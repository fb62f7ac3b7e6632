// Stand-in for AndroidX.AppCompat.Widget.Toolbar: an app bar holding a title and the app's own
// views, with a navigation button (shown when it has an icon) that raises NavigationClick.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.Widget
{
	[Register("androidx/appcompat/widget/Toolbar", DoNotGenerateAcw = true)]
	public class Toolbar : ViewGroup
	{
		readonly ImageButton navigationButton;
		readonly TextView titleView;

		public Toolbar(Context context) : this(context, null) { }
		public Toolbar(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			navigationButton = new ImageButton(context) { Visibility = ViewStates.Gone };
			navigationButton.Click += (s, e) => NavigationClick?.Invoke(this, new NavigationClickEventArgs(navigationButton));
			titleView = new TextView(context) { Visibility = ViewStates.Gone };
			base.AddView(navigationButton, -1, GenerateDefaultLayoutParams());
			base.AddView(titleView, -1, GenerateDefaultLayoutParams());
		}
		protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public event EventHandler<NavigationClickEventArgs> NavigationClick;

		public string Title
		{
			get => titleView.Text;
			set {
				titleView.Text = value;
				titleView.Visibility = string.IsNullOrEmpty(value) ? ViewStates.Gone : ViewStates.Visible;
			}
		}

		public Java.Lang.ICharSequence TitleFormatted { get => titleView.TextFormatted; set => Title = value?.ToString(); }

		/// <summary>
		/// Subtitle is only stored: the toolbar has no subtitle view, so unlike the library's
		/// Toolbar nothing is shown, and SetSubtitleTextColor ignores its colour.
		/// </summary>
		public string Subtitle { get; set; }

		public void SetTitleTextColor(Android.Graphics.Color color) => titleView.SetTextColor(color);

		public void SetSubtitleTextColor(Android.Graphics.Color color) { }

		public Drawable NavigationIcon
		{
			get => navigationButton.Drawable;
			set {
				navigationButton.SetImageDrawable(value);
				navigationButton.Visibility = value == null ? ViewStates.Gone : ViewStates.Visible;
			}
		}

		public void SetNavigationIcon(int resId)
		{
			navigationButton.SetImageResource(resId);
			navigationButton.Visibility = resId == 0 ? ViewStates.Gone : ViewStates.Visible;
		}

		public void SetNavigationIcon(Drawable icon) => NavigationIcon = icon;

		public string NavigationContentDescription { get => navigationButton.ContentDescription; set => navigationButton.ContentDescription = value; }

		/// <summary>
		/// Both inset setters ignore their values, so content insets are never applied, whereas the
		/// library's Toolbar moves its content by them.
		/// </summary>
		public void SetContentInsetsAbsolute(int contentInsetLeft, int contentInsetRight) { }
		public void SetContentInsetsRelative(int contentInsetStart, int contentInsetEnd) { }
		public int ContentInsetStartWithNavigation { get; set; }
		public IMenu Menu { get; } = new Toolbar.ToolbarMenu();

		/// <summary>Takes out the app's views; the toolbar's own navigation button and title stay.</summary>
		public override void RemoveAllViews()
		{
			for (int i = ChildCount - 1; i >= 0; i--)
				if (GetChildAt(i) != navigationButton && GetChildAt(i) != titleView)
					RemoveViewAt(i);
		}

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

		[Register("androidx/appcompat/widget/Toolbar$LayoutParams", DoNotGenerateAcw = true)]
		public new class LayoutParams : AndroidX.AppCompat.App.ActionBar.LayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height, gravity) { }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
		}

		public class NavigationClickEventArgs : EventArgs
		{
			public NavigationClickEventArgs(View view) { View = view; }
			public View View { get; }
		}

		sealed class ToolbarMenu : Java.Lang.Object, IMenu
		{
			/// <summary>
			/// Add returns null and nothing is kept, so Size stays 0; the library's menu creates
			/// and returns the item.
			/// </summary>
			public IMenuItem Add(int groupId, int itemId, int order, string title) => null;
			public IMenuItem Add(string title) => null;
			public IMenuItem FindItem(int id) => null;
			public IMenuItem GetItem(int index) => null;
			public int Size() => 0;
			public void Clear() { }
			public void RemoveItem(int id) { }
		}
	}
}
