// Stand-in for AndroidX.Preference.PreferenceManager: the default shared preferences, kept in the
// device's file shared_prefs/PACKAGE_preferences.xml as on Android.
using Android.Content;
using Android.Runtime;

namespace AndroidX.Preference
{
	[Register("androidx/preference/PreferenceManager", DoNotGenerateAcw = true)]
	public static class PreferenceManager
	{
		public static ISharedPreferences GetDefaultSharedPreferences(Context context) =>
			context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
	}
}
