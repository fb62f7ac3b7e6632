// Stand-in for Android.Widget.PopupWindow and Toast. A shown popup is a window of the device; a
// toast is remembered as the device's last toast.
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
	[Register("android/widget/PopupWindow", DoNotGenerateAcw = true)]
	public class PopupWindow : Java.Lang.Object
	{
		Window window;

		public PopupWindow() { }
		public PopupWindow(Context context) { }
		public PopupWindow(View contentView, int width, int height) : this(contentView, width, height, false) { }
		public PopupWindow(View contentView, int width, int height, bool focusable)
		{
			ContentView = contentView;
			Width = width;
			Height = height;
			Focusable = focusable;
		}

		public View ContentView { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public bool Focusable { get; set; }
		public bool OutsideTouchable { get; set; }
		public bool Touchable { get; set; } = true;
		public float Elevation { get; set; }
		public int AnimationStyle { get; set; }
		public bool IsShowing => window != null;
		public Android.Graphics.Drawables.Drawable BackgroundDrawable { get; set; }
		public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable background) => BackgroundDrawable = background;

		public event EventHandler DismissEvent;

		/// <summary>
		/// Offsets and gravity are dropped in this stub, unlike Android, which places the popup by
		/// them.
		/// </summary>
		public void ShowAsDropDown(View anchor) => Show(anchor);
		public void ShowAsDropDown(View anchor, int xoff, int yoff) => Show(anchor);
		public void ShowAsDropDown(View anchor, int xoff, int yoff, GravityFlags gravity) => Show(anchor);
		public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y) => Show(parent);

		void Show(View anchor)
		{
			if (window != null)
				return;
			window = new Window(anchor.Context, null);
			window.SetContentView(ContentView);
			Android.Host.Device.Current?.ShowWindow(window, null);
		}

		/// <summary>
		/// Both do nothing here, unlike Android, which applies a changed size and position to a
		/// showing popup.
		/// </summary>
		public void Update() { }
		public void Update(View anchor, int xoff, int yoff, int width, int height) { }

		public void Dismiss()
		{
			if (window == null)
				return;
			Android.Host.Device.Current?.HideWindow(window);
			window = null;
			DismissEvent?.Invoke(this, EventArgs.Empty);
		}
	}

	[Register("android/widget/Toast", DoNotGenerateAcw = true)]
	public class Toast : Java.Lang.Object
	{
		string text;
		ToastLength duration;

		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text, duration = duration };

		public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast { text = context.GetText(resId), duration = duration };

		public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => new Toast { text = text?.ToString(), duration = duration };

		/// <summary>Shown for Android's 2 s (short) or 3.5 s (long).</summary>
		public void Show() => Android.Host.Device.Current?.ShowToast(text, TimeSpan.FromSeconds(duration == ToastLength.Long ? 3.5 : 2));

		/// <summary>
		/// Does nothing here, unlike Android, which hides the toast.
		/// </summary>
		public void Cancel() { }
	}

	public enum ToastLength
	{
		Short = 0,
		Long = 1,
	}
}
