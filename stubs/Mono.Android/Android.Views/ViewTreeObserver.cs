// Stand-in for Android.Views.ViewTreeObserver: keeps the app's listeners; they are not called (the
// stand-in's layout pass tells no listener, as the app adds none, and it runs no drawing passes).
using Android.Runtime;

namespace Android.Views
{
	[Register("android/view/ViewTreeObserver", DoNotGenerateAcw = true)]
	public sealed class ViewTreeObserver : Java.Lang.Object
	{
		public bool IsAlive => true;

		public event EventHandler GlobalLayout;
		public event EventHandler<PreDrawEventArgs> PreDraw;
		public event EventHandler ScrollChanged;

		readonly List<IOnGlobalLayoutListener> globalLayoutListeners = new();
		readonly List<IOnPreDrawListener> preDrawListeners = new();

		public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => globalLayoutListeners.Add(listener);
		public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => globalLayoutListeners.Remove(listener);
		public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener listener) => globalLayoutListeners.Remove(listener);
		public void AddOnPreDrawListener(IOnPreDrawListener listener) => preDrawListeners.Add(listener);
		public void RemoveOnPreDrawListener(IOnPreDrawListener listener) => preDrawListeners.Remove(listener);

		public interface IOnGlobalLayoutListener : IJavaObject
		{
			void OnGlobalLayout();
		}

		public interface IOnPreDrawListener : IJavaObject
		{
			bool OnPreDraw();
		}

		public class PreDrawEventArgs : EventArgs
		{
			public bool Handled { get; set; }
		}
	}
}
