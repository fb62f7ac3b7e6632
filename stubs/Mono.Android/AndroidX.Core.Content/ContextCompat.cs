// Stand-in for AndroidX.Core.Content: ContextCompat, ResourcesCompat (fonts and colours from the
// app's resources) and FileProvider (content URIs for the app's files).
using Android.Content;
using Android.Graphics;
using Android.Runtime;

namespace AndroidX.Core.Content
{
	[Register("androidx/core/content/ContextCompat", DoNotGenerateAcw = true)]
	public static class ContextCompat
	{
		public static Color GetColor(Context context, int id) => context.GetColor(id);
		public static Android.Content.Res.ColorStateList GetColorStateList(Context context, int id) => context.GetColorStateList(id);
		public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => context.GetDrawable(id);
		public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
		public static Java.Util.Concurrent.IExecutor GetMainExecutor(Context context) => new MainExecutor();
		/// <summary>
		/// The options bundle is dropped here.
		/// </summary>
		public static void StartActivity(Context context, Intent intent, Android.OS.Bundle options) => context.StartActivity(intent);

		sealed class MainExecutor : Java.Lang.Object, Java.Util.Concurrent.IExecutor
		{
			public void Execute(Java.Lang.IRunnable command) => Android.OS.Looper.MainLooper.Enqueue(command.Run);
		}
	}

	[Register("androidx/core/content/FileProvider", DoNotGenerateAcw = true)]
	public class FileProvider : Java.Lang.Object
	{
		/// <summary>
		/// The URI is formed from the authority and the absolute path, with no check of configured
		/// roots; the library's FileProvider throws for a file outside them.
		/// </summary>
		public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
			Android.Net.Uri.Parse($"content://{authority}/files{file.AbsolutePath}");
	}
}

namespace AndroidX.Core.Content.Resources
{
	[Register("androidx/core/content/res/ResourcesCompat", DoNotGenerateAcw = true)]
	public static class ResourcesCompat
	{
		/// <summary>The font resource's typeface, named after the resource.</summary>
		public static Typeface GetFont(Context context, int id) => new Typeface(context.Resources.GetResourceEntryName(id), TypefaceStyle.Normal);
		public static Color GetColor(Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme) => res.GetColor(id, theme);
		public static Android.Graphics.Drawables.Drawable GetDrawable(Android.Content.Res.Resources res, int id, Android.Content.Res.Resources.Theme theme) => res.GetDrawable(id, theme);
	}
}

namespace Java.Util.Concurrent
{
	[Register("java/util/concurrent/Executor", DoNotGenerateAcw = true)]
	public interface IExecutor : IJavaObject
	{
		void Execute(Java.Lang.IRunnable command);
	}
}
