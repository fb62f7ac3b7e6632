// Helper of the stand-in: the device file behind a file: URI.
namespace Android.Content
{
	static class UriExtensions
	{
		public static string DevicePath(this Android.Net.Uri uri) => new Java.IO.File(uri.Path).AbsolutePath;
	}
}
