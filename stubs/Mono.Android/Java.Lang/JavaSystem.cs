// Stands in for Mono.Android's Java.Lang.JavaSystem (java.lang.System): answers of the stand-in
// device.
using System.Reflection;
using System.Runtime.InteropServices;

namespace Java.Lang
{
	public static class JavaSystem
	{
		/// <summary>
		/// Loads lib{libName}.so the way DllImport looks for it (beside the app, then the system's
		/// library path), so that a missing library fails here, as System.loadLibrary does.
		/// </summary>
		public static void LoadLibrary(string libName)
		{
			NativeLibrary.Load(StandInLibraries.TryGetValue(libName, out var standIn) ? standIn : libName, Assembly.GetCallingAssembly(), null);
		}

		/// <summary>
		/// Native libraries the app ships whose work a stand-in hands to a library of this machine:
		/// OpenCV's Java binding (stubs/OpenCV) runs on OpenCvSharp's native library.
		/// </summary>
		static readonly Dictionary<string, string> StandInLibraries = new() { ["opencv_java4"] = "OpenCvSharpExtern" };

		/// <summary>The device's environment, not this machine's.</summary>
		public static string Getenv(string name) => Android.Host.Device.Getenv(name);

		public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

		public static long NanoTime() => System.Diagnostics.Stopwatch.GetTimestamp() * (1_000_000_000L / System.Diagnostics.Stopwatch.Frequency);
	}
}
