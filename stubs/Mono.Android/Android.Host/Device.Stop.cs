// Switching the stand-in device off, so that one process (a test run) can start it again later.
namespace Android.Host
{
	public sealed partial class Device
	{
		readonly string homeBefore = System.Environment.GetEnvironmentVariable("HOME");
		readonly string dataHomeBefore = System.Environment.GetEnvironmentVariable("XDG_DATA_HOME");

		/// <summary>
		/// Switches the device off: its activities stop (their screens leave the app's events), it is
		/// no longer the current one, paths are this machine's again and .NET's own folders are what
		/// they were before it started.
		/// </summary>
		public void Stop()
		{
			foreach (var activity in activities.AsEnumerable().Reverse().ToList()) {
				if (activity.State == Android.App.LifecycleState.Resumed)
					activity.PerformPause();
				if (activity.State == Android.App.LifecycleState.Paused)
					activity.PerformStop();
			}
			if (Current == this)
				Current = null;
			System.Environment.SetEnvironmentVariable("HOME", homeBefore);
			System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHomeBefore);
		}
	}
}
