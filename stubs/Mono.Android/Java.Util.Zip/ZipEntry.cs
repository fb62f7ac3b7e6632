// Stand-in for java.util.zip: the namespace that VersionHistoryManager names. The app calls none
// of its members.
using Android.Runtime;

namespace Java.Util.Zip
{
	[Register("java/util/zip/ZipEntry", DoNotGenerateAcw = true)]
	public class ZipEntry : Java.Lang.Object
	{
	}
}
