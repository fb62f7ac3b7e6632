// Stand-in for java.nio.ByteBuffer: a direct buffer whose bytes stay at one address (native code,
// such as OpenCV, may read them in place), with its position.
using System.Runtime.InteropServices;
using Android.Runtime;

namespace Java.Nio
{
	[Register("java/nio/ByteBuffer", DoNotGenerateAcw = true)]
	public sealed class ByteBuffer : Java.Lang.Object
	{
		readonly byte[] bytes;
		int position;

		ByteBuffer(byte[] bytes) => this.bytes = bytes;

		public static ByteBuffer AllocateDirect(int capacity) => new ByteBuffer(GC.AllocateArray<byte>(capacity, pinned: true));

		public int Capacity() => bytes.Length;

		/// <summary>The address of the first byte (what JNI's GetDirectBufferAddress gives).</summary>
		public IntPtr Address => Marshal.UnsafeAddrOfPinnedArrayElement(bytes, 0);

		public int Position() => position;

		public ByteBuffer Position(int newPosition)
		{
			position = newPosition;
			return this;
		}

		public ByteBuffer Get(byte[] dst, int offset, int length)
		{
			Array.Copy(bytes, position, dst, offset, length);
			position += length;
			return this;
		}

		public ByteBuffer Put(byte[] src)
		{
			Array.Copy(src, 0, bytes, position, src.Length);
			position += src.Length;
			return this;
		}
	}
}
