// Stand-in for Android.OS.Process: the app's process on the stand-in device.
using Android.Runtime;

namespace Android.OS
{
	[Register("android/os/Process", DoNotGenerateAcw = true)]
	public static class Process
	{
		public static int MyPid() => System.Environment.ProcessId;

		public static void KillProcess(int pid)
		{
		}
	}
}
