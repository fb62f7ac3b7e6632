// Stand-in for Android.Widget.EditText, as far as the signing SDK's binding (001) and its Java side
// use it.
using Android.Content;
using Android.Runtime;

namespace Android.Widget
{
	[Register("android/widget/EditText", DoNotGenerateAcw = true)]
	public partial class EditText : TextView
	{
		public EditText(Context context) : base(context)
		{
		}
	}
}
