// Stand-in for Android.App.Activity: one screen with its window and lifecycle. The stand-in host
// (Android.Host.Device) creates activities from intents and runs their lifecycle as a device does.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	[Register("android/app/Activity", DoNotGenerateAcw = true)]
	public class Activity : ContextThemeWrapper, Window.ICallback, KeyEvent.ICallback, View.IOnCreateContextMenuListener
	{
		public const int ResultOk = -1;
		public const int ResultCanceled = 0;

		Window window;
		string title;

		public Activity()
		{
		}

		protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public Intent Intent { get; set; }

		public Window Window => window ??= new Window(this, this);

		public Application Application { get; internal set; }

		public bool IsFinishing { get; private set; }

		public bool IsDestroyed { get; private set; }

		/// <summary>Where the activity is in its lifecycle (for the stand-in host).</summary>
		internal LifecycleState State { get; private set; }

		internal Result ResultCode { get; private set; } = Result.Canceled;

		internal Intent ResultData { get; private set; }

		/// <summary>The activity that started this one for a result, and the request code.</summary>
		internal (Activity caller, int requestCode)? ResultTarget { get; set; }

		/// <summary>Where the result goes when it was asked for through AndroidX's result API.</summary>
		internal Action<int, Intent> ResultCallback { get; set; }

		public virtual string Title
		{
			get => title;
			set {
				title = value;
				OnTitleChanged(new Java.Lang.String(value ?? ""), Android.Graphics.Color.Black);
			}
		}

		public virtual Java.Lang.ICharSequence TitleFormatted
		{
			get => title == null ? null : new Java.Lang.String(title);
			set => Title = value?.ToString();
		}

		protected virtual void OnTitleChanged(Java.Lang.ICharSequence title, Android.Graphics.Color color)
		{
		}

		public View CurrentFocus => Window.CurrentFocus;

		public IWindowManager WindowManager { get; } = new DisplayWindowManager();

		public LayoutInflater LayoutInflater => LayoutInflater.From(this);

		public virtual Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; }

		public ComponentName CallingActivity => ResultTarget?.caller == null ? null : new ComponentName(PackageName, ResultTarget.Value.caller.GetType());

		/// <summary>
		/// This is always false here, whereas Android returns true while the activity is being
		/// destroyed to be recreated for a configuration change.
		/// </summary>
		public bool IsChangingConfigurations => false;

		public bool IsTaskRoot => Android.Host.Device.Current?.IsTaskRoot(this) ?? true;

		#region Lifecycle

		internal void PerformCreate(Bundle savedInstanceState)
		{
			State = LifecycleState.Created;
			OnCreate(savedInstanceState);
			OnPostCreate(savedInstanceState);
		}

		internal virtual void PerformStart()
		{
			State = LifecycleState.Started;
			OnStart();
		}

		internal void PerformRestart()
		{
			OnRestart();
			PerformStart();
		}

		internal virtual void PerformResume()
		{
			State = LifecycleState.Resumed;
			OnResume();
			OnPostResume();
		}

		internal virtual void PerformPause()
		{
			State = LifecycleState.Paused;
			OnPause();
		}

		internal virtual void PerformStop()
		{
			State = LifecycleState.Stopped;
			OnStop();
		}

		internal virtual void PerformDestroy()
		{
			State = LifecycleState.Destroyed;
			IsDestroyed = true;
			OnDestroy();
		}

		internal void DeliverResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnPostCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnRestart()
		{
		}

		protected virtual void OnResume()
		{
		}

		protected virtual void OnPostResume()
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnStop()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		protected virtual void OnNewIntent(Intent intent)
		{
		}

		internal void DeliverNewIntent(Intent intent) => OnNewIntent(intent);

		protected virtual void OnSaveInstanceState(Bundle outState)
		{
		}

		protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
		}

		public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
		{
		}

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
		{
		}

		public virtual void OnLowMemory()
		{
		}

		public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level)
		{
		}

		#endregion

		#region Content

		public virtual void SetContentView(int layoutResID) => Window.SetContentView(layoutResID);

		public virtual void SetContentView(View view) => Window.SetContentView(view);

		public View FindViewById(int id) => Window.FindViewById(id);

		public T FindViewById<T>(int id) where T : View => Window.FindViewById<T>(id);

		#endregion

		#region Navigation

		public override void StartActivity(Intent intent) => Android.Host.Device.Current.StartActivity(this, intent, null);

		public virtual void StartActivityForResult(Intent intent, int requestCode) => Android.Host.Device.Current.StartActivity(this, intent, requestCode);

		/// <summary>
		/// The options bundle is dropped, unlike Android, which applies it to the launch.
		/// </summary>
		public virtual void StartActivityForResult(Intent intent, int requestCode, Bundle options) => StartActivityForResult(intent, requestCode);

		public void SetResult([GeneratedEnum] Result resultCode)
		{
			ResultCode = resultCode;
			ResultData = null;
		}

		public void SetResult([GeneratedEnum] Result resultCode, Intent data)
		{
			ResultCode = resultCode;
			ResultData = data;
		}

		public virtual void Finish()
		{
			if (IsFinishing)
				return;
			IsFinishing = true;
			Android.Host.Device.Current.FinishActivity(this);
		}

		/// <summary>
		/// Every activity the host holds is finished, with no regard to task affinity, which
		/// Android uses to choose the activities below this one to finish.
		/// </summary>
		public void FinishAffinity()
		{
			foreach (var activity in Android.Host.Device.Current.Activities.ToList())
				activity.Finish();
		}

		public void FinishAndRemoveTask() => FinishAffinity();

		/// <summary>
		/// Nothing is moved and success is reported, whereas Android moves the task back only when
		/// this is its root or nonRoot is true, and returns whether it did.
		/// </summary>
		public bool MoveTaskToBack(bool nonRoot) => true;

		public virtual void OnBackPressed() => Finish();

		public virtual void OnUserInteraction()
		{
		}

		protected virtual void OnUserLeaveHint()
		{
		}

		/// <summary>
		/// This is ignored, whereas Android uses these animations for the transition into the next
		/// activity.
		/// </summary>
		public void OverridePendingTransition(int enterAnim, int exitAnim)
		{
		}

		public void RunOnUiThread(Action action)
		{
			if (Looper.MainLooper.IsCurrentThread)
				action();
			else
				Looper.MainLooper.Enqueue(action);
		}

		public void RunOnUiThread(Java.Lang.IRunnable action) => RunOnUiThread(action.Run);

		/// <summary>
		/// No dialog is shown: each permission's current grant state is reported back on the main
		/// looper, where Android asks the user first.
		/// </summary>
		public void RequestPermissions(string[] permissions, int requestCode)
		{
			var results = permissions.Select(p => CheckSelfPermission(p)).ToArray();
			Looper.MainLooper.Enqueue(() => OnRequestPermissionsResult(requestCode, permissions, results));
		}

		/// <summary>
		/// This is always false, whereas Android returns true after the user has denied the
		/// permission without choosing not to be asked again.
		/// </summary>
		public bool ShouldShowRequestPermissionRationale(string permission) => false;

		public virtual void InvalidateOptionsMenu()
		{
		}

		#endregion

		#region Menus

		public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

		public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;

		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		public virtual void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
		{
		}

		#endregion

		#region Window.ICallback

		public virtual bool DispatchTouchEvent(MotionEvent ev)
		{
			if (ev.Action == MotionEventActions.Down)
				OnUserInteraction();
			return Window.SuperDispatchTouchEvent(ev) || OnTouchEvent(ev);
		}

		public virtual bool OnTouchEvent(MotionEvent e) => false;

		public virtual bool DispatchKeyEvent(KeyEvent e)
		{
			OnUserInteraction();
			if (Window.SuperDispatchKeyEvent(e))
				return true;
			if (e.KeyCode == Keycode.Back && e.Action == KeyEventActions.Up) {
				OnBackPressed();
				return true;
			}
			return e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
		}

		public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e) => false;

		public virtual bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e) => false;

		public virtual bool DispatchGenericMotionEvent(MotionEvent e) => false;
		public virtual bool DispatchKeyShortcutEvent(KeyEvent e) => false;
		public virtual bool DispatchPopulateAccessibilityEvent(Android.Views.Accessibility.AccessibilityEvent e) => false;
		public virtual bool DispatchTrackballEvent(MotionEvent e) => false;
		public virtual void OnActionModeFinished(ActionMode mode) { }
		public virtual void OnActionModeStarted(ActionMode mode) { }
		public virtual void OnAttachedToWindow() { }
		public virtual void OnContentChanged() { }
		public virtual bool OnCreatePanelMenu(int featureId, IMenu menu) => true;
		public virtual View OnCreatePanelView(int featureId) => null;
		public virtual void OnDetachedFromWindow() { }
		public virtual bool OnMenuItemSelected(int featureId, IMenuItem item) => OnOptionsItemSelected(item);
		public virtual bool OnMenuOpened(int featureId, IMenu menu) => true;
		public virtual void OnPanelClosed(int featureId, IMenu menu) { }
		public virtual bool OnPreparePanel(int featureId, View view, IMenu menu) => true;
		public virtual bool OnSearchRequested() => false;
		public virtual bool OnSearchRequested(SearchEvent searchEvent) => false;
		public virtual void OnWindowAttributesChanged(WindowManagerLayoutParams attrs) { }
		public virtual void OnWindowFocusChanged(bool hasFocus) { }
		public virtual ActionMode OnWindowStartingActionMode(ActionMode.ICallback callback) => null;
		public virtual ActionMode OnWindowStartingActionMode(ActionMode.ICallback callback, [GeneratedEnum] ActionModeType type) => null;

		#endregion
	}

	enum LifecycleState
	{
		Initialized,
		Created,
		Started,
		Resumed,
		Paused,
		Stopped,
		Destroyed,
	}

	public enum Result
	{
		Canceled = 0,
		FirstUser = 1,
		Ok = -1,
	}
}

namespace Android.Views
{
	public partial class KeyEvent
	{
		public interface ICallback : IJavaObject
		{
		}
	}

	public partial class View
	{
		public interface IOnCreateContextMenuListener : IJavaObject
		{
			void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo);
		}
	}

	[Register("android/view/ContextMenu", DoNotGenerateAcw = true)]
	public interface IContextMenu : IMenu
	{
	}

	[Register("android/view/ContextMenu$ContextMenuInfo", DoNotGenerateAcw = true)]
	public interface IContextMenuContextMenuInfo : IJavaObject
	{
	}
}
