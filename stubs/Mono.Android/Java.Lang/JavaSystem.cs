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
			NativeLibrary.Load(libName, Assembly.GetCallingAssembly(), null);
		}

		/// <summary>The device's environment, not this machine's.</summary>
		public static string Getenv(string name) => Android.Host.Device.Getenv(name);

		public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

		public static long NanoTime() => System.Diagnostics.Stopwatch.GetTimestamp() * (1_000_000_000L / System.Diagnostics.Stopwatch.Frequency);
	}
}
