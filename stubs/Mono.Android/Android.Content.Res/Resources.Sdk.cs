// Stand-in for Android.Content.Res.Resources, as far as the signing SDK's binding (001) names it.
using Android.Runtime;

namespace Android.Content.Res
{
	[Register("android/content/res/Resources", DoNotGenerateAcw = true)]
	public partial class Resources : Java.Lang.Object
	{
	}
}
