// Stand-in for OpenCV's Java core (org.opencv.core) on the Java side of the bridge: the objects that
// the peers in OpenCV.Core.cs stand for, handing on to OpenCvSharp.
using System.Runtime.InteropServices;
using Java.Interop;
using Cv2 = OpenCvSharp.Cv2;
using CvMat = OpenCvSharp.Mat;
using MatType = OpenCvSharp.MatType;

namespace JavaSide.OpenCV
{
	[JavaClass("org/opencv/core/Mat")]
	public class Mat
	{
		/// <summary>The native matrix; OpenCvSharp's functions write their output into it.</summary>
		public CvMat Native { get; }

		public Mat(CvMat native) => Native = native;

		[JavaMember("<init>.()V")]
		public Mat() : this(new CvMat())
		{
		}

		[JavaMember("<init>.(III)V")]
		public Mat(int rows, int cols, int type) : this(new CvMat(rows, cols, (MatType)type))
		{
		}

		[JavaMember("<init>.(IIILorg/opencv/core/Scalar;)V")]
		public Mat(int rows, int cols, int type, Scalar s) : this(new CvMat(rows, cols, (MatType)type, s.Native))
		{
		}

		[JavaMember("<init>.(Lorg/opencv/core/Size;I)V")]
		public Mat(Size size, int type) : this(new CvMat(size.Native, (MatType)type))
		{
		}

		[JavaMember("<init>.(Lorg/opencv/core/Size;ILorg/opencv/core/Scalar;)V")]
		public Mat(Size size, int type, Scalar s) : this(new CvMat(size.Native, (MatType)type, s.Native))
		{
		}

		/// <summary>A matrix over the buffer's bytes from its position on, in place (no copy).</summary>
		[JavaMember("<init>.(IIILjava/nio/ByteBuffer;J)V")]
		public Mat(int rows, int cols, int type, Java.Nio.ByteBuffer data, long step) : this(CvMat.FromPixelData(rows, cols, (MatType)type, data.Address + data.Position(), step))
		{
		}

		[JavaMember("dataAddr.()J")]
		public long DataAddr() => Native.Data.ToInt64();

		[JavaMember("cols.()I")]
		[JavaMember("width.()I")]
		public int Cols() => Native.Cols;

		[JavaMember("rows.()I")]
		[JavaMember("height.()I")]
		public int Rows() => Native.Rows;

		[JavaMember("type.()I")]
		public int Type() => (int)Native.Type();

		[JavaMember("size.()Lorg/opencv/core/Size;")]
		public Size Size() => new Size(Native.Cols, Native.Rows);

		[JavaMember("release.()V")]
		public void Release() => Native.Release();

		/// <summary>Writes the bytes from (row, col) on, row after row; gives the count written.</summary>
		[JavaMember("put.(II[B)I")]
		public int Put(int row, int col, byte[] data)
		{
			// The count is capped at the bytes from (row, col) to the end and copied as one block
			// from Ptr(row, col). For example, a 2x3 CV_8UC3 matrix has 6 elements of 3 bytes, so
			// put at (1, 0) with 20 bytes writes 18 - 9 = 9 of them. This stub checks neither the
			// array length nor the depth, unlike OpenCV, which throws
			// UnsupportedOperationException when the length is not a multiple of the channel count
			// or the depth is not 8-bit.
			int count = (int)Math.Min(data.Length, Native.Total() * Native.ElemSize() - (row * Native.Cols + col) * Native.ElemSize());
			Marshal.Copy(data, 0, Native.Ptr(row, col), count);
			return count;
		}

		/// <summary>The elements of a column matrix (MatOfPoint, MatOfInt, ...).</summary>
		protected T[] Elements<T>() where T : unmanaged
		{
			if (Native.Empty())
				return [];
			Native.GetArray(out T[] elements);
			return elements;
		}

		[JavaMember("zeros.(Lorg/opencv/core/Size;I)Lorg/opencv/core/Mat;")]
		public static Mat Zeros(Size size, int type) => new Mat(CvMat.Zeros(size.Native, (MatType)type).ToMat());
	}

	/// <summary>A column of points: MatOfPoint (ints) and MatOfPoint2f (floats) share it.</summary>
	public abstract class MatOfPoints : Mat
	{
		protected MatOfPoints(CvMat native) : base(native)
		{
		}

		protected abstract OpenCvSharp.Point2d[] Read();

		protected abstract void Write(IEnumerable<Point> points);

		[JavaMember("toArray.()[Lorg/opencv/core/Point;")]
		public Point[] ToArray() => Read().Select(p => new Point(p.X, p.Y)).ToArray();

		[JavaMember("toList.()Ljava/util/List;")]
		public List<object> ToList() => ToArray().Cast<object>().ToList();

		[JavaMember("fromArray.([Lorg/opencv/core/Point;)V")]
		public void FromArray(Point[] points) => Write(points);

		[JavaMember("fromList.(Ljava/util/List;)V")]
		public void FromList(List<object> points) => Write(points.Cast<Point>());
	}

	[JavaClass("org/opencv/core/MatOfPoint")]
	public class MatOfPoint : MatOfPoints
	{
		public MatOfPoint(CvMat native) : base(native)
		{
		}

		[JavaMember("<init>.()V")]
		public MatOfPoint() : base(new CvMat())
		{
		}

		protected override OpenCvSharp.Point2d[] Read() =>
			Elements<OpenCvSharp.Point>().Select(p => new OpenCvSharp.Point2d(p.X, p.Y)).ToArray();

		protected override void Write(IEnumerable<Point> points)
		{
			var native = points.Select(p => new OpenCvSharp.Point((int)p.x, (int)p.y)).ToArray();
			CvMat.FromArray(native).CopyTo(Native);
		}
	}

	[JavaClass("org/opencv/core/MatOfPoint2f")]
	public class MatOfPoint2f : MatOfPoints
	{
		[JavaMember("<init>.()V")]
		public MatOfPoint2f() : base(new CvMat())
		{
		}

		[JavaMember("<init>.([Lorg/opencv/core/Point;)V")]
		public MatOfPoint2f(Point[] points) : this() => Write(points);

		protected override OpenCvSharp.Point2d[] Read() =>
			Elements<OpenCvSharp.Point2f>().Select(p => new OpenCvSharp.Point2d(p.X, p.Y)).ToArray();

		protected override void Write(IEnumerable<Point> points)
		{
			var native = points.Select(p => new OpenCvSharp.Point2f((float)p.x, (float)p.y)).ToArray();
			CvMat.FromArray(native).CopyTo(Native);
		}
	}

	[JavaClass("org/opencv/core/MatOfInt")]
	public class MatOfInt : Mat
	{
		[JavaMember("<init>.()V")]
		public MatOfInt() : base(new CvMat())
		{
		}

		[JavaMember("toList.()Ljava/util/List;")]
		public List<object> ToList() => Elements<int>().Cast<object>().ToList();
	}

	[JavaClass("org/opencv/core/Point")]
	public class Point
	{
		[JavaMember("x.D")]
		public double x;

		[JavaMember("y.D")]
		public double y;

		[JavaMember("<init>.(DD)V")]
		public Point(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		public OpenCvSharp.Point Native => new OpenCvSharp.Point((int)x, (int)y);
	}

	[JavaClass("org/opencv/core/Size")]
	public class Size
	{
		[JavaMember("width.D")]
		public double width;

		[JavaMember("height.D")]
		public double height;

		[JavaMember("<init>.(DD)V")]
		public Size(double width, double height)
		{
			this.width = width;
			this.height = height;
		}

		[JavaMember("<init>.(Lorg/opencv/core/Point;)V")]
		public Size(Point p) : this(p.x, p.y)
		{
		}

		public OpenCvSharp.Size Native => new OpenCvSharp.Size((int)width, (int)height);
	}

	[JavaClass("org/opencv/core/Scalar")]
	public class Scalar
	{
		readonly double[] val;

		[JavaMember("<init>.(D)V")]
		public Scalar(double v0) => val = [v0, 0, 0, 0];

		public OpenCvSharp.Scalar Native => new OpenCvSharp.Scalar(val[0], val[1], val[2], val[3]);
	}

	[JavaClass("org/opencv/core/Core")]
	public static class Core
	{
		[JavaMember("normalize.(Lorg/opencv/core/Mat;Lorg/opencv/core/Mat;DDI)V")]
		public static void Normalize(Mat src, Mat dst, double alpha, double beta, int normType) =>
			Cv2.Normalize(src.Native, dst.Native, alpha, beta, (OpenCvSharp.NormTypes)normType);
	}
}
