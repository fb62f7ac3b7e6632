// Stand-in for Android.Content.Context: the app's environment on the stand-in device.
using Android.Runtime;

namespace Android.Content
{
	[Register("android/content/Context", DoNotGenerateAcw = true)]
	public abstract partial class Context : Java.Lang.Object
	{
	}
}
