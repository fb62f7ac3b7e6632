// Stand-in for Android.OS.Build: what the stand-in device says it is.
using Android.Runtime;

namespace Android.OS
{
	[Register("android/os/Build", DoNotGenerateAcw = true)]
	public static class Build
	{
		/// <summary>
		/// Fixed values in this stub; on Android these report the running device's build.
		/// </summary>
		public static string Manufacturer => "Stand-in";
		public static string Model => "Stand-in device";
		public static string Brand => "Stand-in";
		public static string Device => "standin";
		public static string Product => "standin";

		public static class VERSION
		{
			public static string Release => "13";
			public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
		}
	}

	public enum BuildVersionCodes
	{
		Lollipop = 21,
		LollipopMr1 = 22,
		M = 23,
		N = 24,
		NMr1 = 25,
		O = 26,
		OMr1 = 27,
		P = 28,
		Q = 29,
		R = 30,
		S = 31,
		SV2 = 32,
		Tiramisu = 33,
		UpsideDownCake = 34,
	}
}
