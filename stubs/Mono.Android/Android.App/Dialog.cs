// Stand-in for Android.App.Dialog: a window of its own shown over an activity. Show and Dismiss put
// the window on and off the device's screen; back cancels a cancelable dialog.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	[Register("android/app/Dialog", DoNotGenerateAcw = true)]
	public class Dialog : Java.Lang.Object, IDialogInterface, Window.ICallback, KeyEvent.ICallback
	{
		bool created;
		bool cancelable = true;
		IDialogInterfaceOnDismissListener dismissListener;
		IDialogInterfaceOnCancelListener cancelListener;
		IDialogInterfaceOnShowListener showListener;
		IDialogInterfaceOnKeyListener keyListener;
		Message dismissMessage = new Message();

		public Dialog(Context context) : this(context, 0)
		{
		}

		public Dialog(Context context, int themeResId)
		{
			Context = context;
			Window = new Window(context, this);
		}

		protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public Context Context { get; }

		public Window Window { get; }

		public bool IsShowing { get; private set; }

		public Activity OwnerActivity { get; set; }

		public LayoutInflater LayoutInflater => LayoutInflater.From(Context);

		public View CurrentFocus => Window.CurrentFocus;

		public event EventHandler DismissEvent;
		public event EventHandler CancelEvent;
		public event EventHandler ShowEvent;
		public event EventHandler<DialogKeyEventArgs> KeyPress;

		internal bool IsCancelable => cancelable;

		public void SetCancelable(bool flag) => cancelable = flag;

		/// <summary>
		/// The flag is ignored and OnTouchEvent always gives false, so a touch outside never
		/// cancels the dialog here, while Android cancels a cancelable dialog on such a touch once
		/// this is set.
		/// </summary>
		public void SetCanceledOnTouchOutside(bool cancel)
		{
		}

		public void SetTitle(string title) => Title = title;

		public void SetTitle(int titleId) => Title = Context.GetText(titleId);

		public virtual string Title { get; set; }

		public virtual void SetContentView(int layoutResID) => Window.SetContentView(layoutResID);

		public virtual void SetContentView(View view) => Window.SetContentView(view);

		public void SetContentView(View view, ViewGroup.LayoutParams @params)
		{
			view.LayoutParameters = @params;
			Window.SetContentView(view);
		}

		public View FindViewById(int id) => Window.FindViewById(id);

		public T FindViewById<T>(int id) where T : View => Window.FindViewById<T>(id);

		public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => dismissListener = listener;
		public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => cancelListener = listener;
		public void SetOnShowListener(IDialogInterfaceOnShowListener listener) => showListener = listener;
		public void SetOnKeyListener(IDialogInterfaceOnKeyListener listener) => keyListener = listener;

		/// <summary>A null message keeps Dismiss from telling the dismiss listeners.</summary>
		public void SetDismissMessage(Message msg) => dismissMessage = msg;

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnStop()
		{
		}

		public virtual void Create()
		{
			if (created)
				return;
			created = true;
			OnCreate(null);
		}

		public virtual void Show()
		{
			// After Hide, IsShowing stays true, so Show returns here at once and the window stays
			// off the screen. Android's show instead makes a hidden dialog visible again.
			if (IsShowing)
				return;
			Create();
			OnStart();
			IsShowing = true;
			Android.Host.Device.Current.ShowWindow(Window, OwnerActivity ?? FindActivity(Context));
			showListener?.OnShow(this);
			ShowEvent?.Invoke(this, EventArgs.Empty);
		}

		static Activity FindActivity(Context context)
		{
			while (context is ContextWrapper wrapper && context is not Activity)
				context = wrapper.BaseContext;
			return context as Activity;
		}

		public void Hide()
		{
			if (IsShowing)
				Android.Host.Device.Current.HideWindow(Window);
		}

		public virtual void Dismiss()
		{
			if (!IsShowing)
				return;
			IsShowing = false;
			Android.Host.Device.Current.HideWindow(Window);
			OnStop();
			if (dismissMessage != null) {
				dismissListener?.OnDismiss(this);
				DismissEvent?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The cancel listener and event run on each call, even when the dialog is not showing.
		/// Android tells them only once until the dialog is shown again.
		/// </summary>
		public virtual void Cancel()
		{
			cancelListener?.OnCancel(this);
			CancelEvent?.Invoke(this, EventArgs.Empty);
			Dismiss();
		}

		public virtual void OnBackPressed()
		{
			if (cancelable)
				Cancel();
		}

		#region Window.ICallback

		public virtual bool DispatchTouchEvent(MotionEvent ev)
		{
			if (ev.Action == MotionEventActions.Down)
				OwnerActivity?.OnUserInteraction();
			return Window.SuperDispatchTouchEvent(ev) || OnTouchEvent(ev);
		}

		public virtual bool OnTouchEvent(MotionEvent e) => false;

		public virtual bool DispatchKeyEvent(KeyEvent e)
		{
			if (keyListener != null && keyListener.OnKey(this, e.KeyCode, e))
				return true;
			if (KeyPress != null) {
				var args = new DialogKeyEventArgs(true, e.KeyCode, e);
				KeyPress(this, args);
				if (args.Handled)
					return true;
			}
			if (Window.SuperDispatchKeyEvent(e))
				return true;
			if (e.KeyCode == Keycode.Back && e.Action == KeyEventActions.Up) {
				OnBackPressed();
				return true;
			}
			return false;
		}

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
		public virtual bool OnMenuItemSelected(int featureId, IMenuItem item) => false;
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

	public class DialogKeyEventArgs : EventArgs
	{
		public DialogKeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
		public bool Handled { get; set; }
		public Keycode KeyCode { get; }
		public KeyEvent Event { get; }
	}
}
