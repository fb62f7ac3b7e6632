// Stand-in for AndroidX.AppCompat.App.AppCompatActivity and ActionBar: a fragment activity with a
// support action bar set from a toolbar; the toolbar's navigation button is the home item, which
// goes through the window's callback to the options items (the activity's, then its fragments').
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;

namespace AndroidX.AppCompat.App
{
	[Register("androidx/appcompat/app/AppCompatActivity", DoNotGenerateAcw = true)]
	public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
	{
		public AppCompatActivity()
		{
		}

		protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public ActionBar SupportActionBar { get; private set; }

		public void SetSupportActionBar(Toolbar toolbar)
		{
			SupportActionBar = toolbar == null ? null : new ToolbarActionBar(toolbar);
			if (toolbar != null) {
				toolbar.Title = Title;
				toolbar.NavigationClick += (s, e) => Window.Callback.OnMenuItemSelected(0, HomeItem.Create());
			}
		}

		protected override void OnTitleChanged(Java.Lang.ICharSequence title, Android.Graphics.Color color)
		{
			base.OnTitleChanged(title, color);
			if (SupportActionBar is ToolbarActionBar bar)
				bar.Toolbar.Title = title?.ToString();
		}

		/// <summary>
		/// Goes back and always returns true; AppCompat navigates to the parent activity and
		/// returns false when there is none.
		/// </summary>
		public virtual bool OnSupportNavigateUp()
		{
			OnBackPressed();
			return true;
		}

		public AppCompatDelegate Delegate { get; } = new AppCompatDelegate();

		sealed class ToolbarActionBar : ActionBar
		{
			public ToolbarActionBar(Toolbar toolbar)
			{
				Toolbar = toolbar;
			}

			public Toolbar Toolbar { get; }

			public override string Title { get => Toolbar.Title; set => Toolbar.Title = value; }
			public override string Subtitle { get => Toolbar.Subtitle; set => Toolbar.Subtitle = value; }
			/// <summary>
			/// Only kept: the view is never added to the toolbar, whereas AppCompat places it
			/// there.
			/// </summary>
			public override View CustomView { get; set; }
			public override bool IsShowing => Toolbar.Visibility == ViewStates.Visible;
			public override void Show() => Toolbar.Visibility = ViewStates.Visible;
			public override void Hide() => Toolbar.Visibility = ViewStates.Gone;
		}
	}

	static class HomeItem
	{
		public static IMenuItem Create() => new HomeMenuItem();

		sealed class HomeMenuItem : Java.Lang.Object, IMenuItem
		{
			public int ItemId => Android.Resource.Id.Home;
			public string TitleFormatted => null;
			public bool IsVisible => true;
			public bool IsEnabled => true;
			public IMenuItem SetTitle(string title) => this;
			public IMenuItem SetIcon(int iconRes) => this;
			public IMenuItem SetVisible(bool visible) => this;
			public IMenuItem SetEnabled(bool enabled) => this;
			public void SetShowAsAction(ShowAsAction actionEnum) { }
		}
	}

	[Register("androidx/appcompat/app/AppCompatDelegate", DoNotGenerateAcw = true)]
	public class AppCompatDelegate : Java.Lang.Object
	{
		/// <summary>
		/// Only stored; AppCompat applies a change to the running activities.
		/// </summary>
		public static int DefaultNightMode { get; set; }
		public const int ModeNightNo = 1;
		public const int ModeNightYes = 2;
		public const int ModeNightFollowSystem = -1;
	}

	[Register("androidx/appcompat/app/ActionBar", DoNotGenerateAcw = true)]
	public abstract class ActionBar : Java.Lang.Object
	{
		public abstract string Title { get; set; }
		public abstract string Subtitle { get; set; }
		public abstract View CustomView { get; set; }
		public abstract bool IsShowing { get; }
		public abstract void Show();
		public abstract void Hide();
		/// <summary>
		/// Shows no up button here, unlike AppCompat, which shows the toolbar's navigation icon.
		/// </summary>
		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
		public void SetDisplayShowHomeEnabled(bool showHome) { }
		public void SetDisplayShowTitleEnabled(bool showTitle) { }
		public void SetDisplayShowCustomEnabled(bool showCustom) { }
		public void SetHomeAsUpIndicator(int resId) { }
		public void SetHomeButtonEnabled(bool enabled) { }
		public float Elevation { get; set; }

		[Register("androidx/appcompat/app/ActionBar$LayoutParams", DoNotGenerateAcw = true)]
		public class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { if (source is LayoutParams l) Gravity = l.Gravity; }
			public LayoutParams(Context c, Android.Util.IAttributeSet attrs) : base(c, attrs) { Gravity = LayoutInflater.ReadGravity(attrs, "layout_gravity"); }
			public GravityFlags Gravity { get; set; }
		}
	}
}
