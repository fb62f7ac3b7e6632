// Stand-in for Android.Util.Log: the device's log goes to standard error.
using Android.Runtime;

namespace Android.Util
{
	[Register("android/util/Log", DoNotGenerateAcw = true)]
	public static class Log
	{
		public static bool Quiet { get; set; } = true;

		static int Write(string level, string tag, string msg)
		{
			if (!Quiet)
				Console.Error.WriteLine($"{level}/{tag}: {msg}");
			// Always 0 here; Android returns the number of bytes written.
			return 0;
		}

		public static int Verbose(string tag, string msg) => Write("V", tag, msg);
		public static int Debug(string tag, string msg) => Write("D", tag, msg);
		public static int Info(string tag, string msg) => Write("I", tag, msg);
		public static int Warn(string tag, string msg) => Write("W", tag, msg);
		public static int Error(string tag, string msg) => Write("E", tag, msg);
		public static int Error(string tag, string msg, Java.Lang.Throwable tr) => Write("E", tag, msg + "\n" + tr);
		public static int Wtf(string tag, string msg) => Write("F", tag, msg);
	}
}
