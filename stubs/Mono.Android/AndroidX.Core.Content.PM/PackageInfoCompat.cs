// Stand-in for AndroidX.Core.Content.PM.PackageInfoCompat: a package's version code as a long.
using Android.Content.PM;

namespace AndroidX.Core.Content.PM
{
	public static class PackageInfoCompat
	{
		public static long GetLongVersionCode(PackageInfo info) => info.LongVersionCode;
	}
}
