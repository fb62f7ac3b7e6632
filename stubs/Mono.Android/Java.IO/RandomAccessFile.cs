// Stand-in for Java.IO.RandomAccessFile: a file of the device read and written at a position.
using Android.Runtime;

namespace Java.IO
{
	[Register("java/io/RandomAccessFile", DoNotGenerateAcw = true)]
	public class RandomAccessFile : Java.Lang.Object
	{
		readonly FileStream stream;

		public RandomAccessFile(string name, string mode)
		{
			var path = new File(name).AbsolutePath;
			// Any mode containing 'w' opens the file read-write, with no check of the mode as Java
			// makes; a missing file throws .NET's System.IO.FileNotFoundException, not Java.IO's.
			stream = mode.Contains('w') ? new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite) : new FileStream(path, FileMode.Open, FileAccess.Read);
		}

		public RandomAccessFile(File file, string mode) : this(file.Path, mode) { }

		public long Length() => stream.Length;
		public long FilePointer => stream.Position;
		public void Seek(long pos) => stream.Position = pos;
		public void Write(byte[] b) => stream.Write(b, 0, b.Length);
		public void Write(byte[] b, int off, int len) => stream.Write(b, off, len);
		public void Write(int b) => stream.WriteByte((byte)b);
		public void ReadFully(byte[] b, int off, int len)
		{
			int read = 0;
			while (read < len) {
				int n = stream.Read(b, off + read, len - read);
				if (n <= 0)
					throw new EOFException();
				read += n;
			}
		}
		public void Close() => stream.Dispose();
	}

	[Register("java/io/EOFException", DoNotGenerateAcw = true)]
	public class EOFException : IOException
	{
	}
}
