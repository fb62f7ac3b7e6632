// Stand-in for Android.Widget.EditText, as far as the signing SDK's binding (001) names it.
using Android.Runtime;

namespace Android.Widget
{
	[Register("android/widget/EditText", DoNotGenerateAcw = true)]
	public partial class EditText : TextView
	{
	}
}
