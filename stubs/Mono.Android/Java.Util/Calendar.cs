// Stand-in for Java.Util.Calendar: the current time as the app reads it.
using Android.Runtime;

namespace Java.Util
{
	[Register("java/util/Calendar", DoNotGenerateAcw = true)]
	public class Calendar : Java.Lang.Object
	{
		public static Calendar Instance => new Calendar { TimeInMillis = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };

		public long TimeInMillis { get; set; }
	}
}
