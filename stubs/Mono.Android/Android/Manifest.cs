// Stand-in for Android.Manifest: the names of the platform's permissions that the app asks for.
namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string CallPhone = "android.permission.CALL_PHONE";
			public const string Camera = "android.permission.CAMERA";
		}
	}
}
