using Android.App;
using Android.Content;

namespace PhoneBook.Droid.Utility
{
	public static class CacheUtils
	{
		public static int CalculatePagesDownloadManagerCacheSize(Context context)
		{
			// See https://developer.android.com/training/displaying-bitmaps/cache-bitmap

			// The amount of memory available to your app can vary depending on the overall memory 
			// of the device that the user has.

			// TL;DR: Bigger memory - bigger cache size.

			var activityManager = context.GetSystemService(Context.ActivityService) as ActivityManager;
			var memInfo = new ActivityManager.MemoryInfo();
			activityManager.GetMemoryInfo(memInfo);

			// Integer division truncates, so 1.9 GB counts as 1 and keeps 30 MB; the larger size
			// needs at least 2 whole GB.
			var totalMemGb = memInfo.TotalMem / 1073741824L; // Gb

			// Let's assume that 30mb is enough for most of the cases.
			var defaultCacheSize = 1024 * 1024 * 30;

			if (totalMemGb > 1)
			{
				// Let's use 100mb of images cache for devices with memory more than 1gb
				defaultCacheSize = 1024 * 1024 * 100;
			}

			return defaultCacheSize;
		}
	}
}
