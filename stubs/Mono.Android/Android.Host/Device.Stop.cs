// Switching the stand-in device off, so that one process (a test run) can start it again later.
namespace Android.Host
{
	public sealed partial class Device
	{
		readonly string homeBefore = System.Environment.GetEnvironmentVariable("HOME");
		readonly string dataHomeBefore = System.Environment.GetEnvironmentVariable("XDG_DATA_HOME");
		readonly (System.Globalization.CultureInfo, System.Globalization.CultureInfo) culturesBefore = (System.Globalization.CultureInfo.CurrentCulture, System.Globalization.CultureInfo.CurrentUICulture);

		/// <summary>
		/// Switches the device off: its activities are destroyed (top first), it is no longer the
		/// current one, paths are this machine's again and .NET's own folders and cultures are what they were before it started.
		/// </summary>
		public void Stop()
		{
			foreach (var activity in activities.AsEnumerable().Reverse().ToList())
				Destroy(activity);
			if (Current == this)
				Current = null;
			System.Environment.SetEnvironmentVariable("HOME", homeBefore);
			System.Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHomeBefore);
			System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = null;
			(System.Globalization.CultureInfo.CurrentCulture, System.Globalization.CultureInfo.CurrentUICulture) = culturesBefore;
		}
	}
}
