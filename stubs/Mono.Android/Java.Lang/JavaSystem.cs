// Stands in for Mono.Android's Java.Lang.JavaSystem (java.lang.System).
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
	}
}
