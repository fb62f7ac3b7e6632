// Stand-in for AndroidX.DocumentFile.Provider.DocumentFile: a file or folder of the device behind a
// file: URI.
using Android.Content;
using Android.Runtime;

namespace AndroidX.DocumentFile.Provider
{
	[Register("androidx/documentfile/provider/DocumentFile", DoNotGenerateAcw = true)]
	public class DocumentFile : Java.Lang.Object
	{
		readonly Java.IO.File file;

		DocumentFile(Java.IO.File file)
		{
			this.file = file;
		}

		public static DocumentFile FromFile(Java.IO.File file) => new DocumentFile(file);

		public static DocumentFile FromTreeUri(Context context, Android.Net.Uri treeUri) => new DocumentFile(new Java.IO.File(treeUri.Path));

		public static DocumentFile FromSingleUri(Context context, Android.Net.Uri singleUri) => new DocumentFile(new Java.IO.File(singleUri.Path));

		public string Name => file.Name;
		public Android.Net.Uri Uri => Android.Net.Uri.FromFile(file);
		public bool IsDirectory => file.IsDirectory;
		public bool IsFile => file.IsFile;
		public bool Exists() => file.Exists();
		/// <summary>
		/// Reports only whether the file exists, not whether it may be read as AndroidX does.
		/// </summary>
		public bool CanRead() => file.Exists();
		/// <summary>
		/// True even for a missing or read-only file, unlike AndroidX, which checks write access.
		/// </summary>
		public bool CanWrite() => true;
		public long Length() => file.Length();
		public DocumentFile[] ListFiles() => file.ListFiles()?.Select(f => new DocumentFile(f)).ToArray() ?? new DocumentFile[0];
		public DocumentFile FindFile(string displayName) => ListFiles().FirstOrDefault(f => f.Name == displayName);

		public DocumentFile CreateFile(string mimeType, string displayName)
		{
			var created = new Java.IO.File(file, displayName);
			created.CreateNewFile();
			return new DocumentFile(created);
		}

		public DocumentFile CreateDirectory(string displayName)
		{
			var created = new Java.IO.File(file, displayName);
			created.Mkdirs();
			return new DocumentFile(created);
		}

		public bool Delete() => file.Delete();
	}
}
