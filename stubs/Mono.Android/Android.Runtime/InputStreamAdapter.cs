// Stand-in for Android.Runtime.InputStreamAdapter and InputStreamInvoker: a .NET stream handed to
// Java as a java.io.InputStream and back. On the Java side the stream itself stands for it.
using Java.Interop;

namespace Android.Runtime
{
	public static class InputStreamAdapter
	{
		public static IntPtr ToLocalJniHandle(Stream stream) => JniHandles.Of(stream);
	}

	public static class InputStreamInvoker
	{
		public static Stream FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => (Stream)JniHandles.Get(handle);
	}
}
