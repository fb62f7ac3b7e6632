// Stand-in for java.io.RandomAccessFile: a file of the stand-in device opened for reading ("r") or
// reading and writing ("rw"), over a FileStream.
using Android.Runtime;

namespace Java.IO
{
	[Register("java/io/RandomAccessFile", DoNotGenerateAcw = true)]
	public class RandomAccessFile : Java.Lang.Object
	{
		private readonly FileStream stream;

		public RandomAccessFile(string name, string mode)
		{
			var path = Android.Host.Device.HostPath(name);
			if (mode == "r" && !System.IO.File.Exists(path))
				throw new FileNotFoundException(name);
			stream = mode == "r"
				? new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)
				: new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
		}

		public long Length() => stream.Length;

		public void Seek(long pos) => stream.Position = pos;

		/// <summary>Writes the low eight bits of the value.</summary>
		public void Write(int b) => stream.WriteByte((byte)b);

		public void Write(byte[] b) => stream.Write(b, 0, b.Length);

		public void ReadFully(byte[] b, int off, int len)
		{
			stream.ReadExactly(b, off, len);
		}

		public void Close() => stream.Dispose();
	}
}
