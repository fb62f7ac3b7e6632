// Stand-in for AndroidX.Camera.View.PreviewView: a frame that offers the camera preview a surface;
// it shows nothing.
using Android.Content;
using Android.Runtime;
using AndroidX.Camera.Core;

namespace AndroidX.Camera.View
{
	[Register("androidx/camera/view/PreviewView", DoNotGenerateAcw = true)]
	public class PreviewView : Android.Widget.FrameLayout
	{
		public PreviewView(Context context) : base(context)
		{
			SurfaceProvider = new Surface();
		}

		public Preview.ISurfaceProvider SurfaceProvider { get; }

		sealed class Surface : Java.Lang.Object, Preview.ISurfaceProvider
		{
		}
	}
}
