// Stand-in for Android.Views.View's listeners and events: clicks, long clicks, touches, focus,
// keys, layout and scroll changes.
using Android.Runtime;

namespace Android.Views
{
	public partial class View
	{
		IOnClickListener clickListener;
		IOnLongClickListener longClickListener;
		IOnTouchListener touchListener;
		IOnFocusChangeListener focusChangeListener;
		IOnKeyListener keyListener;

		EventHandler click;

		public event EventHandler Click
		{
			add { click += value; Clickable = true; }
			remove { click -= value; }
		}

		public event EventHandler<LongClickEventArgs> LongClick;
		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<FocusChangeEventArgs> FocusChange;
		public event EventHandler<KeyEventArgs> KeyPress;
		public event EventHandler<LayoutChangeEventArgs> LayoutChange;
		public event EventHandler<ScrollChangeEventArgs> ScrollChange;
		public event EventHandler<ViewAttachedToWindowEventArgs> ViewAttachedToWindow;
		public event EventHandler<ViewDetachedFromWindowEventArgs> ViewDetachedFromWindow;

		public void SetOnClickListener(IOnClickListener l)
		{
			clickListener = l;
			// Passing null makes the view unclickable here, as it does for long clicks below;
			// Android makes the view clickable even for null and never clears it.
			Clickable = l != null;
		}

		public void SetOnLongClickListener(IOnLongClickListener l)
		{
			longClickListener = l;
			LongClickable = l != null;
		}

		public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;

		public void SetOnFocusChangeListener(IOnFocusChangeListener l) => focusChangeListener = l;

		public IOnFocusChangeListener OnFocusChangeListener { get => focusChangeListener; set => focusChangeListener = value; }

		public void SetOnKeyListener(IOnKeyListener l) => keyListener = l;

		public bool HasOnClickListeners => clickListener != null || click != null;

		/// <summary>Runs the click listener and handlers, as a tap does; false when there are none.</summary>
		public virtual bool PerformClick()
		{
			bool handled = false;
			if (clickListener != null) {
				clickListener.OnClick(this);
				handled = true;
			}
			if (click != null) {
				click(this, EventArgs.Empty);
				handled = true;
			}
			return handled;
		}

		public bool CallOnClick() => PerformClick();

		public virtual bool PerformLongClick()
		{
			if (longClickListener != null && longClickListener.OnLongClick(this))
				return true;
			if (LongClick != null) {
				var args = new LongClickEventArgs(true);
				LongClick(this, args);
				return args.Handled;
			}
			return false;
		}

		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			if (touchListener != null && Enabled && touchListener.OnTouch(this, e))
				return true;
			if (Touch != null) {
				var args = new TouchEventArgs(true, e);
				Touch(this, args);
				if (args.Handled)
					return true;
			}
			return OnTouchEvent(e);
		}

		/// <summary>A clickable view takes the touch (its parent gets none), and a finger lifted on it clicks it.</summary>
		public virtual bool OnTouchEvent(MotionEvent e)
		{
			// Here any Up clicks, with no pressed state, no check that the finger stayed on the
			// view and no long press; Android clicks only when the press began on the view and
			// stayed within it. It also returns Clickable alone, whereas Android consumes the
			// touch for a long-clickable view too.
			if (e.Action == MotionEventActions.Up && Clickable && Enabled)
				PerformClick();
			return Clickable;
		}

		public virtual bool DispatchKeyEvent(KeyEvent e)
		{
			if (keyListener != null && keyListener.OnKey(this, e.KeyCode, e))
				return true;
			if (KeyPress != null) {
				var args = new KeyEventArgs(true, e.KeyCode, e);
				KeyPress(this, args);
				return args.Handled;
			}
			return false;
		}

		public interface IOnClickListener : IJavaObject
		{
			void OnClick(View v);
		}

		public interface IOnLongClickListener : IJavaObject
		{
			bool OnLongClick(View v);
		}

		public interface IOnTouchListener : IJavaObject
		{
			bool OnTouch(View v, MotionEvent e);
		}

		public interface IOnFocusChangeListener : IJavaObject
		{
			void OnFocusChange(View v, bool hasFocus);
		}

		public interface IOnKeyListener : IJavaObject
		{
			bool OnKey(View v, Keycode keyCode, KeyEvent e);
		}

		public interface IOnLayoutChangeListener : IJavaObject
		{
			void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom);
		}

		public interface IOnScrollChangeListener : IJavaObject
		{
			void OnScrollChange(View v, int scrollX, int scrollY, int oldScrollX, int oldScrollY);
		}

		public interface IOnAttachStateChangeListener : IJavaObject
		{
			void OnViewAttachedToWindow(View attachedView);
			void OnViewDetachedFromWindow(View detachedView);
		}

		public class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs(bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
			public bool HasFocus { get; }
		}

		public class KeyEventArgs : EventArgs
		{
			public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
			public bool Handled { get; set; }
			public Keycode KeyCode { get; }
			public KeyEvent Event { get; }
		}

		public class LayoutChangeEventArgs : EventArgs
		{
			public int Left { get; set; }
			public int Top { get; set; }
			public int Right { get; set; }
			public int Bottom { get; set; }
			public int OldLeft { get; set; }
			public int OldTop { get; set; }
			public int OldRight { get; set; }
			public int OldBottom { get; set; }
		}

		public class ScrollChangeEventArgs : EventArgs
		{
			public int ScrollX { get; set; }
			public int ScrollY { get; set; }
			public int OldScrollX { get; set; }
			public int OldScrollY { get; set; }
		}

		public class ViewAttachedToWindowEventArgs : EventArgs
		{
		}

		public class ViewDetachedFromWindowEventArgs : EventArgs
		{
		}

		public static class MeasureSpec
		{
			const int ModeShift = 30;
			const int ModeMask = 0x3 << ModeShift;

			public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);
			public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);
			public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;
		}
	}

	public enum MeasureSpecMode
	{
		Unspecified = 0,
		Exactly = 1 << 30,
		AtMost = unchecked((int)(2u << 30)),
	}
}
