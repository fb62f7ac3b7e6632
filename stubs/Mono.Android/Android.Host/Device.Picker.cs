// The stand-in device's file and folder picker (the system screen that answers ACTION_GET_CONTENT
// and ACTION_OPEN_DOCUMENT_TREE).
namespace Android.Host
{
	public sealed partial class Device
	{
		/// <summary>The device file or folder the person picks the next time the app asks for one; null: the person cancels.</summary>
		public string PickedFile { get; set; }

		/// <summary>
		/// A file or folder of this machine (or of the device's folder) for the next pick: one from
		/// outside the device is copied to its Download folder first, as a person would put it on the phone.
		/// </summary>
		public void PickNext(string path)
		{
			path = Path.GetFullPath(path);
			if (!File.Exists(path) && !Directory.Exists(path))
				throw new ArgumentException($"No file or folder {path}.");
			if (!path.StartsWith(Root + "/")) {
				var copy = Path.Combine(Root, "storage", "emulated", "0", "Download", Path.GetFileName(path));
				foreach (var file in File.Exists(path) ? new[] { path } : Directory.GetFiles(path, "*", SearchOption.AllDirectories)) {
					var to = File.Exists(path) ? copy : Path.Combine(copy, Path.GetRelativePath(path, file));
					Directory.CreateDirectory(Path.GetDirectoryName(to));
					File.Copy(file, to, true);
				}
				path = copy;
			}
			PickedFile = path;
		}

		/// <summary>The picker's answer to an intent that asks it for a file or folder: the pick (then used up), or null.</summary>
		Android.Content.Intent Picked(Android.Content.Intent intent)
		{
			if (PickedFile == null || intent?.Action is not (Android.Content.Intent.ActionGetContent or Android.Content.Intent.ActionOpenDocumentTree))
				return null;
			var picked = new Android.Content.Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(PickedFile)));
			PickedFile = null;
			return picked;
		}
	}
}
