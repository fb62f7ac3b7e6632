// Stand-in for Android.Widget.TextView, as far as the signing SDK's binding (001) and its Java side
// use it: a view that holds text.
using Android.Content;
using Android.Runtime;

namespace Android.Widget
{
	[Register("android/widget/TextView", DoNotGenerateAcw = true)]
	public partial class TextView : Java.Lang.Object
	{
		public TextView(Context context)
		{
		}

		public string Text { get; set; }
	}
}
