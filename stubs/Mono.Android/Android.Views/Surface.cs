// Stand-in for Android.Views.Surface: what a codec may render to; the stand-in draws nothing.
using Android.Runtime;

namespace Android.Views
{
	[Register("android/view/Surface", DoNotGenerateAcw = true)]
	public class Surface : Java.Lang.Object
	{
	}
}
