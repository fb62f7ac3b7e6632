// Stand-in for Android.Views.ViewOutlineProvider.
using Android.Runtime;

namespace Android.Views
{
	[Register("android/view/ViewOutlineProvider", DoNotGenerateAcw = true)]
	public abstract class ViewOutlineProvider : Java.Lang.Object
	{
		public static ViewOutlineProvider Background { get; } = new Plain();
		public static ViewOutlineProvider Bounds { get; } = new Plain();
		public static ViewOutlineProvider PaddedBounds { get; } = new Plain();

		public abstract void GetOutline(View view, Android.Graphics.Outline outline);

		sealed class Plain : ViewOutlineProvider
		{
			/// <summary>
			/// Empty here; Android's providers set an outline shape.
			/// </summary>
			public override void GetOutline(View view, Android.Graphics.Outline outline) { }
		}
	}
}
