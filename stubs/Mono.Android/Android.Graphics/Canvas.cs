// Stand-in for Android.Graphics.Canvas, Path and Matrix: drawing calls that draw nothing; a canvas
// on a bitmap knows its size and draws a bitmap into it; the texts drawn are kept (the device's
// screen shows them).
using Android.Runtime;

namespace Android.Graphics
{
	[Register("android/graphics/Canvas", DoNotGenerateAcw = true)]
	public class Canvas : Java.Lang.Object
	{
		int saves;
		readonly Bitmap bitmap;

		public Canvas() { }
		public Canvas(Bitmap bitmap) { this.bitmap = bitmap; Width = bitmap.Width; Height = bitmap.Height; }
		internal Canvas(int width, int height) { Width = width; Height = height; }

		public int Width { get; }
		public int Height { get; }

		/// <summary>The texts drawn, in order.</summary>
		internal List<string> Texts { get; } = new();

		public int Save() => ++saves;
		public void Restore() => saves = Math.Max(0, saves - 1);
		public void RestoreToCount(int count) => saves = count - 1;
		public int SaveLayer(RectF bounds, Paint paint) => Save();
		public void Translate(float dx, float dy) { }
		public void Scale(float sx, float sy) { }
		public void Scale(float sx, float sy, float px, float py) { }
		public void Rotate(float degrees) { }
		public void Rotate(float degrees, float px, float py) { }
		public void Concat(Matrix matrix) { }
		/// <summary>
		/// Clipping is not tracked, so each ClipRect and ClipPath returns true; Android returns
		/// false when the clip becomes empty.
		/// </summary>
		public bool ClipRect(Rect rect) => true;
		public bool ClipRect(RectF rect) => true;
		public bool ClipRect(float left, float top, float right, float bottom) => true;
		public bool ClipRect(int left, int top, int right, int bottom) => true;
		public bool ClipPath(Path path) => true;
		public void DrawColor(Color color) { }
		public void DrawColor(int color) { }
		public void DrawColor(Color color, PorterDuff.Mode mode) { }
		public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { }
		public void DrawLines(float[] pts, Paint paint) { }
		public void DrawRect(Rect r, Paint paint) { }
		public void DrawRect(RectF rect, Paint paint) { }
		public void DrawRect(float left, float top, float right, float bottom, Paint paint) { }
		public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
		public void DrawRoundRect(float left, float top, float right, float bottom, float rx, float ry, Paint paint) { }
		public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
		public void DrawOval(RectF oval, Paint paint) { }
		public void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) { }
		public void DrawPath(Path path, Paint paint) { }
		public void DrawPoint(float x, float y, Paint paint) { }
		public void DrawText(string text, float x, float y, Paint paint) => Texts.Add(text);
		public void DrawText(string text, int start, int end, float x, float y, Paint paint) => Texts.Add(text[start..end]);
		public void DrawText(Java.Lang.ICharSequence text, int start, int end, float x, float y, Paint paint) => Texts.Add(text.ToString()[start..end]);
		public void DrawText(char[] text, int index, int count, float x, float y, Paint paint) => Texts.Add(new string(text, index, count));

		/// <summary>
		/// On a bitmap: the source's pixels at (left, top), each through the paint's colour filter
		/// (they replace what is there: the app draws opaque pictures).
		/// </summary>
		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
		{
			if (this.bitmap == null)
				return;
			// The canvas's Translate, Scale, Rotate, Concat and clip calls are not applied here;
			// Android draws through the current matrix and clip.
			int x0 = (int)left, y0 = (int)top;
			var filter = paint?.ColorFilter as ColorMatrixColorFilter;
			for (int y = Math.Max(0, -y0); y < bitmap.Height && y0 + y < Height; y++)
				for (int x = Math.Max(0, -x0); x < bitmap.Width && x0 + x < Width; x++)
					this.bitmap.SetPixel(x0 + x, y0 + y, filter == null ? bitmap.GetPixel(x, y) : filter.Filter(bitmap.GetPixel(x, y)));
		}

		/// <summary>
		/// These overloads draw nothing, even on a bitmap canvas, while Android draws the source
		/// scaled into dst or through the matrix.
		/// </summary>
		public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) { }
		public void DrawBitmap(Bitmap bitmap, Rect src, RectF dst, Paint paint) { }
		public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint) { }
	}

	[Register("android/graphics/Path", DoNotGenerateAcw = true)]
	public class Path : Java.Lang.Object
	{
		public bool IsEmpty { get; private set; } = true;
		public void MoveTo(float x, float y) => IsEmpty = false;
		public void LineTo(float x, float y) => IsEmpty = false;
		public void QuadTo(float x1, float y1, float x2, float y2) => IsEmpty = false;
		public void CubicTo(float x1, float y1, float x2, float y2, float x3, float y3) => IsEmpty = false;
		public void ArcTo(RectF oval, float startAngle, float sweepAngle) => IsEmpty = false;
		public void AddRect(RectF rect, Direction dir) => IsEmpty = false;
		public void AddRoundRect(RectF rect, float rx, float ry, Direction dir) => IsEmpty = false;
		public void AddRoundRect(RectF rect, float[] radii, Direction dir) => IsEmpty = false;
		public void AddCircle(float x, float y, float radius, Direction dir) => IsEmpty = false;
		public void Close() { }
		public void Reset() => IsEmpty = true;
		public void Rewind() => IsEmpty = true;

		public enum Direction { Cw = 0, Ccw = 1 }
	}

	[Register("android/graphics/Matrix", DoNotGenerateAcw = true)]
	public class Matrix : Java.Lang.Object
	{
		float[] values = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };

		public Matrix() { }
		public Matrix(Matrix src) { values = (float[])src.values.Clone(); }

		public bool IsIdentity => values.SequenceEqual(new float[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 });
		public void Reset() => values = new float[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 };
		public void Set(Matrix src) => values = (float[])src.values.Clone();
		public void GetValues(float[] outValues) => Array.Copy(values, outValues, 9);
		public void SetValues(float[] newValues) => Array.Copy(newValues, values, 9);

		void Concat(float[] m, bool post)
		{
			var a = post ? m : values;
			var b = post ? values : m;
			var r = new float[9];
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
					r[i * 3 + j] = a[i * 3] * b[j] + a[i * 3 + 1] * b[3 + j] + a[i * 3 + 2] * b[6 + j];
			values = r;
		}

		static float[] Rotation(float degrees, float px, float py)
		{
			double rad = degrees * Math.PI / 180;
			float c = (float)Math.Cos(rad), s = (float)Math.Sin(rad);
			return new[] { c, -s, px - c * px + s * py, s, c, py - s * px - c * py, 0, 0, 1 };
		}

		public bool PostRotate(float degrees) { Concat(Rotation(degrees, 0, 0), true); return true; }
		public bool PostRotate(float degrees, float px, float py) { Concat(Rotation(degrees, px, py), true); return true; }
		public void SetRotate(float degrees) => values = Rotation(degrees, 0, 0);
		public void SetRotate(float degrees, float px, float py) => values = Rotation(degrees, px, py);
		public bool PostScale(float sx, float sy) { Concat(new[] { sx, 0, 0, 0, sy, 0, 0, 0, 1f }, true); return true; }
		public bool PostScale(float sx, float sy, float px, float py) { Concat(new[] { sx, 0, px - sx * px, 0, sy, py - sy * py, 0, 0, 1f }, true); return true; }
		public bool PreScale(float sx, float sy) { Concat(new[] { sx, 0, 0, 0, sy, 0, 0, 0, 1f }, false); return true; }
		public void SetScale(float sx, float sy) => values = new[] { sx, 0, 0, 0, sy, 0, 0, 0, 1f };
		public bool PostTranslate(float dx, float dy) { Concat(new[] { 1, 0, dx, 0, 1, dy, 0, 0, 1f }, true); return true; }
		public bool PreTranslate(float dx, float dy) { Concat(new[] { 1, 0, dx, 0, 1, dy, 0, 0, 1f }, false); return true; }
		public void SetTranslate(float dx, float dy) => values = new[] { 1, 0, dx, 0, 1, dy, 0, 0, 1f };
		public bool PostConcat(Matrix other) { Concat(other.values, true); return true; }
		public bool PreConcat(Matrix other) { Concat(other.values, false); return true; }

		/// <summary>
		/// Only the first two rows are used, so a perspective matrix given through SetValues maps
		/// without the divide by w that Android applies.
		/// </summary>
		public void MapPoints(float[] pts)
		{
			for (int i = 0; i + 1 < pts.Length; i += 2) {
				float x = pts[i], y = pts[i + 1];
				pts[i] = values[0] * x + values[1] * y + values[2];
				pts[i + 1] = values[3] * x + values[4] * y + values[5];
			}
		}

		/// <summary>
		/// This always returns true; Android returns false when the matrix does not keep rectangles
		/// as rectangles, as after a 30-degree rotation.
		/// </summary>
		public bool MapRect(RectF rect)
		{
			float[] p = { rect.Left, rect.Top, rect.Right, rect.Top, rect.Left, rect.Bottom, rect.Right, rect.Bottom };
			MapPoints(p);
			rect.Set(Math.Min(Math.Min(p[0], p[2]), Math.Min(p[4], p[6])), Math.Min(Math.Min(p[1], p[3]), Math.Min(p[5], p[7])),
				Math.Max(Math.Max(p[0], p[2]), Math.Max(p[4], p[6])), Math.Max(Math.Max(p[1], p[3]), Math.Max(p[5], p[7])));
			return true;
		}

		public bool Invert(Matrix inverse)
		{
			float[] m = values;
			float det = m[0] * (m[4] * m[8] - m[5] * m[7]) - m[1] * (m[3] * m[8] - m[5] * m[6]) + m[2] * (m[3] * m[7] - m[4] * m[6]);
			if (det == 0)
				return false;
			inverse.values = new[] {
				(m[4] * m[8] - m[5] * m[7]) / det, (m[2] * m[7] - m[1] * m[8]) / det, (m[1] * m[5] - m[2] * m[4]) / det,
				(m[5] * m[6] - m[3] * m[8]) / det, (m[0] * m[8] - m[2] * m[6]) / det, (m[2] * m[3] - m[0] * m[5]) / det,
				(m[3] * m[7] - m[4] * m[6]) / det, (m[1] * m[6] - m[0] * m[7]) / det, (m[0] * m[4] - m[1] * m[3]) / det,
			};
			return true;
		}

		/// <summary>
		/// Center and End are placed as Start is, at dst's top-left corner, while Android centres
		/// the scaled src in dst or aligns it to dst's right or bottom edge.
		/// </summary>
		public bool SetRectToRect(RectF src, RectF dst, ScaleToFit stf)
		{
			float sx = dst.Width() / src.Width(), sy = dst.Height() / src.Height();
			if (stf != ScaleToFit.Fill)
				sx = sy = Math.Min(sx, sy);
			values = new[] { sx, 0, dst.Left - src.Left * sx, 0, sy, dst.Top - src.Top * sy, 0, 0, 1f };
			return true;
		}

		public enum ScaleToFit { Fill = 0, Start = 1, Center = 2, End = 3 }
	}
}
