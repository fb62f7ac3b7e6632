// Stand-in for Android.Provider.DocumentsContract: the names the document picker reads.
using Android.Runtime;

namespace Android.Provider
{
	[Register("android/provider/DocumentsContract", DoNotGenerateAcw = true)]
	public sealed class DocumentsContract : Java.Lang.Object
	{
		public const string ExtraInitialUri = "android.provider.extra.INITIAL_URI";
	}
}
