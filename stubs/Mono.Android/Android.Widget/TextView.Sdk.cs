// Stand-in for Android.Widget.TextView, as far as the signing SDK's binding (001) names it.
using Android.Runtime;

namespace Android.Widget
{
	[Register("android/widget/TextView", DoNotGenerateAcw = true)]
	public partial class TextView : Java.Lang.Object
	{
	}
}
