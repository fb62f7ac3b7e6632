// Stand-in for Android.Views.Window: one window of the device (an activity's or a dialog's) with
// its decor view, content frame and callback, flags and bar colours. Touches reach it through its
// callback, as on a device. Shown, and whenever a view of it requests layout, it runs a layout
// pass on the main looper: the decor view measured in the display's size (or the window's own
// width and height), then laid out.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Views
{
	[Register("android/view/Window", DoNotGenerateAcw = true)]
	public class Window : Java.Lang.Object
	{
		readonly DecorFrame decor;
		View touchTarget;
		WindowManagerFlags flags;

		internal Window(Context context, ICallback callback)
		{
			Context = context;
			Callback = callback;
			decor = new DecorFrame(context) { Window = this };
			ContentParent = new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content };
			decor.AddView(ContentParent, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
			Attributes = new WindowManagerLayoutParams();
		}

		public Context Context { get; }

		public ICallback Callback { get; set; }

		public View DecorView => decor;

		internal ViewGroup ContentParent { get; }

		public View CurrentFocus => decor.FocusedView;

		public WindowManagerLayoutParams Attributes { get; set; }

		public Color StatusBarColor { get; set; }

		public Color NavigationBarColor { get; set; }

		public Drawable BackgroundDrawable { get; private set; }

		public WindowManagerFlags Flags => flags;

		public SoftInput SoftInputMode { get; private set; }

		/// <summary>Attaches the decor view to this window (the window is shown).</summary>
		internal void Attach()
		{
			decor.DispatchAttachedToWindow(new WindowToken());
			ScheduleLayoutPass();
		}

		bool layoutPassScheduled;

		/// <summary>One pass for the requests that come before it; requests made during the pass are dropped.</summary>
		void ScheduleLayoutPass()
		{
			if (layoutPassScheduled || !IsAttached)
				return;
			layoutPassScheduled = true;
			Android.OS.Looper.MainLooper.Enqueue(() => {
				if (IsAttached) {
					var display = Android.Util.DisplayMetrics.Device;
					decor.Measure(Spec(Attributes.Width, display.WidthPixels), Spec(Attributes.Height, display.HeightPixels));
					decor.Layout(0, 0, decor.MeasuredWidth, decor.MeasuredHeight);
				}
				layoutPassScheduled = false;
			});
		}

		static int Spec(int size, int displaySize) => size switch {
			ViewGroup.LayoutParams.MatchParent => View.MeasureSpec.MakeMeasureSpec(displaySize, MeasureSpecMode.Exactly),
			ViewGroup.LayoutParams.WrapContent => View.MeasureSpec.MakeMeasureSpec(displaySize, MeasureSpecMode.AtMost),
			_ => View.MeasureSpec.MakeMeasureSpec(size, MeasureSpecMode.Exactly),
		};

		internal void Detach() => decor.DispatchDetachedFromWindow();

		internal bool IsAttached => decor.WindowToken != null;

		public void SetContentView(View view)
		{
			ContentParent.RemoveAllViews();
			ContentParent.AddView(view, view.LayoutParameters ?? new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
			Callback?.OnContentChanged();
		}

		public void SetContentView(int layoutResID)
		{
			ContentParent.RemoveAllViews();
			LayoutInflater.From(Context).Inflate(layoutResID, ContentParent, true);
			Callback?.OnContentChanged();
		}

		public View FindViewById(int id) => decor.FindViewById(id);

		public T FindViewById<T>(int id) where T : View => decor.FindViewById<T>(id);

		public void SetStatusBarColor(Color color) => StatusBarColor = color;

		public void SetNavigationBarColor(Color color) => NavigationBarColor = color;

		/// <summary>
		/// Kept in this window's own field: on Android the flags live in the layout params, but
		/// here Attributes.Flags does not change.
		/// </summary>
		public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => this.flags = (this.flags & ~mask) | (flags & mask);

		public void AddFlags(WindowManagerFlags flags) => this.flags |= flags;

		public void ClearFlags(WindowManagerFlags flags) => this.flags &= ~flags;

		/// <summary>
		/// Stored apart as well, so Attributes.SoftInputMode keeps its old value, unlike Android.
		/// </summary>
		public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;

		public void SetBackgroundDrawable(Drawable drawable) => BackgroundDrawable = drawable;

		public void SetBackgroundDrawableResource(int resId) => BackgroundDrawable = Context.GetDrawable(resId);

		/// <summary>
		/// Android tells the callback through OnWindowAttributesChanged. This setter and the two
		/// below notify nobody and schedule no layout pass, so a new size takes effect only at the
		/// next pass.
		/// </summary>
		public void SetLayout(int width, int height)
		{
			Attributes.Width = width;
			Attributes.Height = height;
		}

		public void SetGravity(GravityFlags gravity) => Attributes.Gravity = gravity;

		public void SetDimAmount(float amount) => Attributes.DimAmount = amount;

		/// <summary>
		/// Ignored here; Android stores the style in the attributes' WindowAnimations.
		/// </summary>
		public void SetWindowAnimations(int resId)
		{
		}

		/// <summary>
		/// Ignored here; Android changes how the decor view handles system window insets.
		/// </summary>
		public void SetDecorFitsSystemWindows(bool decorFitsSystemWindows)
		{
		}

		/// <summary>
		/// Does nothing and returns no result. Android turns the feature on and throws once content
		/// has been added.
		/// </summary>
		public void RequestFeature(WindowFeatures featureId)
		{
		}

		/// <summary>The stand-in's touches name the view they land on (no coordinates here).</summary>
		internal bool Touch(View target, MotionEventActions action)
		{
			touchTarget = target;
			var e = MotionEvent.Obtain(0, 0, action, 0, 0, 0);
			return Callback != null ? Callback.DispatchTouchEvent(e) : SuperDispatchTouchEvent(e);
		}

		/// <summary>
		/// Gives the event to the touched view; a view that does not take it passes it to its parent.
		/// </summary>
		public bool SuperDispatchTouchEvent(MotionEvent e)
		{
			for (var view = touchTarget; view != null; view = view.Parent as View) {
				if (view.Visibility == ViewStates.Visible && view.DispatchTouchEvent(e)) {
					touchTarget = view;
					return true;
				}
			}
			return false;
		}

		public bool SuperDispatchKeyEvent(KeyEvent e) => decor.FocusedView?.DispatchKeyEvent(e) ?? false;

		sealed class DecorFrame : Android.Widget.FrameLayout, IFocusOwner
		{
			public DecorFrame(Context context) : base(context)
			{
			}

			public Window Window { get; set; }

			public View FocusedView { get; set; }

			public override void RequestLayout() => Window?.ScheduleLayoutPass();
		}

		sealed class WindowToken : Java.Lang.Object, Android.OS.IBinder
		{
		}

		[Register("android/view/Window$Callback", DoNotGenerateAcw = true)]
		public interface ICallback : IJavaObject
		{
			bool DispatchGenericMotionEvent(MotionEvent e);
			bool DispatchKeyEvent(KeyEvent e);
			bool DispatchKeyShortcutEvent(KeyEvent e);
			bool DispatchPopulateAccessibilityEvent(Android.Views.Accessibility.AccessibilityEvent e);
			bool DispatchTouchEvent(MotionEvent e);
			bool DispatchTrackballEvent(MotionEvent e);
			void OnActionModeFinished(ActionMode mode);
			void OnActionModeStarted(ActionMode mode);
			void OnAttachedToWindow();
			void OnContentChanged();
			bool OnCreatePanelMenu(int featureId, IMenu menu);
			View OnCreatePanelView(int featureId);
			void OnDetachedFromWindow();
			bool OnMenuItemSelected(int featureId, IMenuItem item);
			bool OnMenuOpened(int featureId, IMenu menu);
			void OnPanelClosed(int featureId, IMenu menu);
			bool OnPreparePanel(int featureId, View view, IMenu menu);
			bool OnSearchRequested();
			bool OnSearchRequested(SearchEvent searchEvent);
			void OnWindowAttributesChanged(WindowManagerLayoutParams attrs);
			void OnWindowFocusChanged(bool hasFocus);
			ActionMode OnWindowStartingActionMode(ActionMode.ICallback callback);
			ActionMode OnWindowStartingActionMode(ActionMode.ICallback callback, [GeneratedEnum] ActionModeType type);
		}
	}

	public enum WindowFeatures
	{
		NoTitle = 1,
		ActionBar = 8,
	}

	[Register("android/view/WindowManager$LayoutParams", DoNotGenerateAcw = true)]
	public class WindowManagerLayoutParams : ViewGroup.LayoutParams
	{
		public WindowManagerLayoutParams() : base(MatchParent, MatchParent)
		{
		}

		public GravityFlags Gravity { get; set; }
		public float DimAmount { get; set; }
		public float ScreenBrightness { get; set; } = -1f;
		public SoftInput SoftInputMode { get; set; }
		public WindowManagerFlags Flags { get; set; }
		public int X { get; set; }
		public int Y { get; set; }
		public int WindowAnimations { get; set; }
	}

	[Register("android/view/WindowManager", DoNotGenerateAcw = true)]
	public interface IWindowManager : IJavaObject
	{
		Display DefaultDisplay { get; }
	}

	/// <summary>An activity's window manager, as far as the app asks it: the display.</summary>
	sealed class DisplayWindowManager : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay { get; } = new Display();
	}

	[Register("android/view/Display", DoNotGenerateAcw = true)]
	public sealed class Display : Java.Lang.Object
	{
		public int Width => Android.Util.DisplayMetrics.Device.WidthPixels;
		public int Height => Android.Util.DisplayMetrics.Device.HeightPixels;

		/// <summary>
		/// Copies only width, height and density; Android also fills the dpi and scaled density
		/// fields.
		/// </summary>
		public void GetMetrics(Android.Util.DisplayMetrics outMetrics)
		{
			var device = Android.Util.DisplayMetrics.Device;
			outMetrics.WidthPixels = device.WidthPixels;
			outMetrics.HeightPixels = device.HeightPixels;
			outMetrics.Density = device.Density;
		}

		public void GetSize(Android.Graphics.Point outSize)
		{
			outSize.X = Android.Util.DisplayMetrics.Device.WidthPixels;
			outSize.Y = Android.Util.DisplayMetrics.Device.HeightPixels;
		}
	}

	[Register("android/view/SearchEvent", DoNotGenerateAcw = true)]
	public class SearchEvent : Java.Lang.Object
	{
	}

	[Register("android/view/ActionMode", DoNotGenerateAcw = true)]
	public abstract class ActionMode : Java.Lang.Object
	{
		public interface ICallback : IJavaObject
		{
			bool OnActionItemClicked(ActionMode mode, IMenuItem item);
			bool OnCreateActionMode(ActionMode mode, IMenu menu);
			void OnDestroyActionMode(ActionMode mode);
			bool OnPrepareActionMode(ActionMode mode, IMenu menu);
		}

		public abstract void Finish();
	}

	public enum ActionModeType
	{
		Primary = 0,
		Floating = 1,
	}
}

namespace Android.Views.Accessibility
{
	[Register("android/view/accessibility/AccessibilityEvent", DoNotGenerateAcw = true)]
	public sealed class AccessibilityEvent : Java.Lang.Object
	{
	}
}

namespace Android.OS
{
	[Register("android/os/IBinder", DoNotGenerateAcw = true)]
	public interface IBinder : IJavaObject
	{
	}
}
