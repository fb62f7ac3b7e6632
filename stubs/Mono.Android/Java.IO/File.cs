// Stand-in for Java.IO.File: a file of the stand-in device. The device's file system is a folder
// of this machine (Android.Host.Device.Root): an absolute path outside that folder is taken as a
// device path and found inside it.
using Android.Runtime;

namespace Java.IO
{
	[Register("java/io/File", DoNotGenerateAcw = true)]
	public class File : Java.Lang.Object, ISerializable
	{
		public static readonly string Separator = "/";
		public static readonly string PathSeparator = ":";

		public File(string pathname)
		{
			Path = pathname ?? throw new Java.Lang.NullPointerException();
		}

		public File(string parent, string child) : this(parent == null ? child : System.IO.Path.Combine(parent, child))
		{
		}

		public File(File parent, string child) : this(parent?.Path, child)
		{
		}

		public string Path { get; }

		/// <summary>Where the file lies on this machine.</summary>
		public string AbsolutePath => Android.Host.Device.HostPath(Path);

		public string CanonicalPath => System.IO.Path.GetFullPath(AbsolutePath);

		public File AbsoluteFile => new File(AbsolutePath);

		public string Name => System.IO.Path.GetFileName(Path.TrimEnd('/'));

		public string Parent => System.IO.Path.GetDirectoryName(Path.TrimEnd('/'));

		public File ParentFile => Parent == null ? null : new File(Parent);

		public bool IsDirectory => Directory.Exists(AbsolutePath);

		public bool IsFile => System.IO.File.Exists(AbsolutePath);

		public bool Exists() => IsFile || IsDirectory;

		public bool CanRead() => Exists();

		public long Length() => IsFile ? new FileInfo(AbsolutePath).Length : 0;

		public long LastModified() => Exists() ? new DateTimeOffset(System.IO.File.GetLastWriteTimeUtc(AbsolutePath)).ToUnixTimeMilliseconds() : 0;

		public bool Mkdir()
		{
			if (Exists())
				return false;
			// Directory.CreateDirectory also makes missing parent folders, so Mkdir succeeds here
			// where java.io.File.mkdir returns false, and Mkdirs is the same call.
			Directory.CreateDirectory(AbsolutePath);
			return true;
		}

		public bool Mkdirs() => Mkdir();

		public bool CreateNewFile()
		{
			if (Exists())
				return false;
			System.IO.File.Create(AbsolutePath).Dispose();
			return true;
		}

		public bool Delete()
		{
			if (IsFile)
				System.IO.File.Delete(AbsolutePath);
			else if (IsDirectory && !Directory.EnumerateFileSystemEntries(AbsolutePath).Any())
				Directory.Delete(AbsolutePath);
			else
				return false;
			return true;
		}

		public bool RenameTo(File dest)
		{
			// System.IO.File.Move and Directory.Move throw on failure, for example when the
			// destination exists, where java.io.File.renameTo reports failure by returning false.
			if (IsFile)
				System.IO.File.Move(AbsolutePath, dest.AbsolutePath);
			else if (IsDirectory)
				Directory.Move(AbsolutePath, dest.AbsolutePath);
			else
				return false;
			return true;
		}

		public File[] ListFiles() => IsDirectory ? Directory.EnumerateFileSystemEntries(AbsolutePath).Select(p => new File(p)).ToArray() : null;

		public string[] List() => IsDirectory ? Directory.EnumerateFileSystemEntries(AbsolutePath).Select(System.IO.Path.GetFileName).ToArray() : null;

		public override string ToString() => Path;

		public override bool Equals(object obj) => obj is File other && other.AbsolutePath == AbsolutePath;

		public override int GetHashCode() => AbsolutePath.GetHashCode();
	}

	public interface ISerializable : Android.Runtime.IJavaObject
	{
	}
}
