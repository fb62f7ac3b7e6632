// Stand-in for Android.Graphics' geometry: Rect, RectF, Point, PointF.
using Android.Runtime;

namespace Android.Graphics
{
	/// <summary>
	/// Rect has no Equals override, so two Rects with the same sides are unequal; on Android, Rect
	/// compares its sides.
	/// </summary>
	[Register("android/graphics/Rect", DoNotGenerateAcw = true)]
	public sealed class Rect : Java.Lang.Object
	{
		public Rect() { }
		public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }
		public Rect(Rect r) { Set(r.Left, r.Top, r.Right, r.Bottom); }

		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Width() => Right - Left;
		public int Height() => Bottom - Top;
		public int CenterX() => (Left + Right) / 2;
		public int CenterY() => (Top + Bottom) / 2;
		public float ExactCenterX() => (Left + Right) / 2f;
		public float ExactCenterY() => (Top + Bottom) / 2f;
		public bool IsEmpty => Left >= Right || Top >= Bottom;
		public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public void Set(Rect src) => Set(src.Left, src.Top, src.Right, src.Bottom);
		public void SetEmpty() => Set(0, 0, 0, 0);
		public void Offset(int dx, int dy) => Set(Left + dx, Top + dy, Right + dx, Bottom + dy);
		public void OffsetTo(int newLeft, int newTop) => Set(newLeft, newTop, newLeft + Width(), newTop + Height());
		public void Inset(int dx, int dy) => Set(Left + dx, Top + dy, Right - dx, Bottom - dy);
		public bool Contains(int x, int y) => x >= Left && x < Right && y >= Top && y < Bottom;
		public bool Contains(Rect r) => Left < Right && Top < Bottom && Left <= r.Left && Top <= r.Top && Right >= r.Right && Bottom >= r.Bottom;
		public bool Intersect(Rect r)
		{
			if (Left < r.Right && r.Left < Right && Top < r.Bottom && r.Top < Bottom) {
				Set(Math.Max(Left, r.Left), Math.Max(Top, r.Top), Math.Min(Right, r.Right), Math.Min(Bottom, r.Bottom));
				return true;
			}
			return false;
		}
		/// <summary>
		/// This takes the plain min and max even when either rect is empty; Android ignores an
		/// empty r, and when this rect is empty it just copies r.
		/// </summary>
		public void Union(Rect r) => Set(Math.Min(Left, r.Left), Math.Min(Top, r.Top), Math.Max(Right, r.Right), Math.Max(Bottom, r.Bottom));
		public override string ToString() => $"Rect({Left}, {Top} - {Right}, {Bottom})";
	}

	[Register("android/graphics/RectF", DoNotGenerateAcw = true)]
	public sealed class RectF : Java.Lang.Object
	{
		public RectF() { }
		public RectF(float left, float top, float right, float bottom) { Set(left, top, right, bottom); }
		public RectF(Rect r) { Set(r.Left, r.Top, r.Right, r.Bottom); }
		public RectF(RectF r) { Set(r.Left, r.Top, r.Right, r.Bottom); }

		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }
		public float Width() => Right - Left;
		public float Height() => Bottom - Top;
		public float CenterX() => (Left + Right) / 2;
		public float CenterY() => (Top + Bottom) / 2;
		public void Set(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public void Offset(float dx, float dy) => Set(Left + dx, Top + dy, Right + dx, Bottom + dy);
		public void Inset(float dx, float dy) => Set(Left + dx, Top + dy, Right - dx, Bottom - dy);
		public bool Contains(float x, float y) => x >= Left && x < Right && y >= Top && y < Bottom;
	}

	[Register("android/graphics/Point", DoNotGenerateAcw = true)]
	public class Point : Java.Lang.Object
	{
		public Point() { }
		public Point(int x, int y) { X = x; Y = y; }
		public int X { get; set; }
		public int Y { get; set; }
		public void Set(int x, int y) { X = x; Y = y; }
		public override bool Equals(object obj) => obj is Point p && p.X == X && p.Y == Y;
		public override int GetHashCode() => X * 31 + Y;
	}

	[Register("android/graphics/PointF", DoNotGenerateAcw = true)]
	public class PointF : Java.Lang.Object
	{
		public PointF() { }
		public PointF(float x, float y) { X = x; Y = y; }
		public float X { get; set; }
		public float Y { get; set; }
		public void Set(float x, float y) { X = x; Y = y; }
		public float Length() => (float)Math.Sqrt(X * X + Y * Y);
		public static float Length(float x, float y) => (float)Math.Sqrt(x * x + y * y);
	}
}
