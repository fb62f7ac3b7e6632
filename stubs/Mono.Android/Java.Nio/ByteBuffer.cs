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
		readonly int start;
		int position;

		ByteBuffer(byte[] bytes, int start)
		{
			this.bytes = bytes;
			this.start = start;
		}

		public static ByteBuffer AllocateDirect(int capacity) => new ByteBuffer(GC.AllocateArray<byte>(capacity, pinned: true), 0);

		public int Capacity() => bytes.Length - start;

		/// <summary>A buffer over the same bytes from this one's position on.</summary>
		public ByteBuffer Slice() => new ByteBuffer(bytes, start + position);

		/// <summary>The address of the first byte (what JNI's GetDirectBufferAddress gives).</summary>
		public IntPtr Address => Marshal.UnsafeAddrOfPinnedArrayElement(bytes, start);

		public int Position() => position;

		public ByteBuffer Position(int newPosition)
		{
			position = newPosition;
			return this;
		}

		public ByteBuffer Get(byte[] dst, int offset, int length)
		{
			Array.Copy(bytes, start + position, dst, offset, length);
			position += length;
			return this;
		}

		/// <summary>The two bytes at the position, in Java's default (big-endian) order; the position moves past them.</summary>
		public short Short
		{
			get {
				short value = (short)(bytes[start + position] << 8 | bytes[start + position + 1]);
				position += 2;
				return value;
			}
		}

		public ByteBuffer Put(byte[] src)
		{
			Array.Copy(src, 0, bytes, start + position, src.Length);
			position += src.Length;
			return this;
		}
	}
}
