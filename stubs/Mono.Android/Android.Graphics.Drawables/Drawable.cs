// Stand-in for Android.Graphics.Drawables: drawables keep what they are given (resource, colour,
// shape, bitmap, tint, bounds) and draw nothing.
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics.Drawables
{
	[Register("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
	public abstract class Drawable : Java.Lang.Object
	{
		Rect bounds = new Rect();

		protected Drawable() { }
		protected Drawable(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>The drawable resource this came from, or 0.</summary>
		public int ResourceId { get; internal set; }

		internal static Drawable FromResource(Resources res, int id)
		{
			var table = ResourceTable.Current;
			Drawable d = table.IsColor(id) ? new ColorDrawable(table.GetColor(id)) : LayerList(table, id) ?? new ResourceDrawable();
			d.ResourceId = id;
			return d;
		}

		/// <summary>A layer-list file gives its layers (a shape as a GradientDrawable) with their ids.</summary>
		static Drawable LayerList(ResourceTable table, int id)
		{
			string path = table.TryGetName(id, out _, out string name) ? System.IO.Path.Combine(table.Folder ?? "", "drawable", name + ".xml") : null;
			var root = System.IO.File.Exists(path) ? System.Xml.Linq.XDocument.Load(path).Root : null;
			if (root?.Name.LocalName != "layer-list")
				return null;
			System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
			var items = root.Elements("item").ToList();
			var layers = new LayerDrawable(items.Select(item => item.Element("shape") != null ? new GradientDrawable() : (Drawable)new ResourceDrawable()).ToArray());
			for (int i = 0; i < items.Count; i++)
				layers.SetId(i, table.IdOf("id", ((string)items[i].Attribute(android + "id"))?.Split('/').Last() ?? ""));
			return layers;
		}

		/// <summary>
		/// The setter keeps the given Rect itself, whereas Android's setBounds copies its values.
		/// </summary>
		public Rect Bounds { get => bounds; set => bounds = value; }
		public void SetBounds(int left, int top, int right, int bottom) => bounds = new Rect(left, top, right, bottom);
		public void SetBounds(Rect bounds) => this.bounds = new Rect(bounds);
		public Rect CopyBounds() => new Rect(bounds);
		public virtual int IntrinsicWidth => -1;
		public virtual int IntrinsicHeight => -1;
		public virtual int MinimumWidth => Math.Max(0, IntrinsicWidth);
		public virtual int MinimumHeight => Math.Max(0, IntrinsicHeight);
		public virtual int Alpha { get; set; } = 255;
		public void SetAlpha(int alpha) => Alpha = alpha;
		public virtual int Opacity => -3;
		public Color? Tint { get; private set; }
		public void SetTint(int tintColor) => Tint = new Color(tintColor);
		public void SetTintList(ColorStateList tint) => Tint = tint == null ? null : new Color(tint.DefaultColor);
		/// <summary>
		/// The tint mode is ignored.
		/// </summary>
		public void SetTintMode(PorterDuff.Mode tintMode) { }
		public ColorFilter ColorFilter { get; private set; }
		public virtual void SetColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;
		public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
		public void ClearColorFilter() => ColorFilter = null;
		public virtual Drawable Mutate() => this;
		public virtual void Draw(Canvas canvas) { }
		/// <summary>
		/// Always true, and nothing is stored; Android returns whether the visibility changed.
		/// </summary>
		public bool SetVisible(bool visible, bool restart) => true;
		/// <summary>
		/// Always false, and the state is dropped; Android keeps the state and returns true when it
		/// changes how the drawable looks.
		/// </summary>
		public bool SetState(int[] stateSet) => false;
		public int Level { get; set; }
		public void InvalidateSelf() { }
		public ICallback Callback { get; set; }
		/// <summary>
		/// Android's base Drawable returns null here; this stub gives a state whose NewDrawable is
		/// a shallow copy that shares the bounds Rect and other references with the source.
		/// </summary>
		public ConstantState GetConstantState() => new ConstantState(this);

		public interface ICallback : IJavaObject
		{
			void InvalidateDrawable(Drawable who);
		}

		public class ConstantState : Java.Lang.Object
		{
			readonly Drawable source;
			internal ConstantState(Drawable source) { this.source = source; }
			public Drawable NewDrawable() => source.MemberwiseCloneDrawable();
		}

		internal Drawable MemberwiseCloneDrawable() => (Drawable)MemberwiseClone();
	}

	sealed class ResourceDrawable : Drawable
	{
	}

	[Register("android/graphics/drawable/ColorDrawable", DoNotGenerateAcw = true)]
	public class ColorDrawable : Drawable
	{
		public ColorDrawable() { }
		public ColorDrawable(Color color) { Color = color; }
		public Color Color { get; set; }
	}

	[Register("android/graphics/drawable/GradientDrawable", DoNotGenerateAcw = true)]
	public class GradientDrawable : Drawable
	{
		public GradientDrawable() { }
		public GradientDrawable(Orientation orientation, int[] colors) { GradientOrientation = orientation; Colors = colors; }

		public Orientation GradientOrientation { get; set; }
		public int[] Colors { get; private set; }
		public ColorStateList Color { get; private set; }
		public ShapeType Shape { get; private set; }
		public float CornerRadius { get; private set; }
		public float[] CornerRadii { get; private set; }
		public int StrokeWidth { get; private set; }
		public ColorStateList StrokeColor { get; private set; }

		public void SetColor(int argb) => Color = ColorStateList.ValueOf(new Color(argb));
		public void SetColor(Color argb) => Color = ColorStateList.ValueOf(argb);
		public void SetColor(ColorStateList colorStateList) => Color = colorStateList;
		public void SetColors(int[] colors) => Colors = colors;
		public void SetShape(ShapeType shape) => Shape = shape;
		public void SetCornerRadius(float radius) => CornerRadius = radius;
		public void SetCornerRadii(float[] radii) => CornerRadii = radii;
		public void SetStroke(int width, Color color) { StrokeWidth = width; StrokeColor = ColorStateList.ValueOf(color); }
		public void SetStroke(int width, int color) => SetStroke(width, new Color(color));
		public void SetStroke(int width, ColorStateList colorStateList) { StrokeWidth = width; StrokeColor = colorStateList; }
		public void SetStroke(int width, Color color, float dashWidth, float dashGap) => SetStroke(width, color);
		public void SetSize(int width, int height) { sizeW = width; sizeH = height; }
		int sizeW = -1, sizeH = -1;
		public override int IntrinsicWidth => sizeW;
		public override int IntrinsicHeight => sizeH;
		public void SetGradientType(int gradient) { }

		public enum Orientation
		{
			TopBottom, TrBl, RightLeft, BrTl, BottomTop, BlTr, LeftRight, TlBr,
		}
	}

	public enum ShapeType
	{
		Rectangle = 0,
		Oval = 1,
		Line = 2,
		Ring = 3,
	}

	[Register("android/graphics/drawable/BitmapDrawable", DoNotGenerateAcw = true)]
	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Resources res, Bitmap bitmap) { Bitmap = bitmap; }
		public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; }
		public override int IntrinsicWidth => Bitmap?.Width ?? -1;
		public override int IntrinsicHeight => Bitmap?.Height ?? -1;
	}

	[Register("android/graphics/drawable/LayerDrawable", DoNotGenerateAcw = true)]
	public class LayerDrawable : Drawable
	{
		readonly Drawable[] layers;
		readonly int[] ids;

		public LayerDrawable(Drawable[] layers)
		{
			this.layers = layers;
			ids = new int[layers.Length];
		}

		public int NumberOfLayers => layers.Length;
		public Drawable GetDrawable(int index) => layers[index];
		public void SetId(int index, int id) => ids[index] = id;
		/// <summary>
		/// Returns the first layer with the id, and unset ids are 0; Android searches from the top
		/// layer down, and unset ids there are -1.
		/// </summary>
		public Drawable FindDrawableByLayerId(int id) => layers.Where((l, i) => ids[i] == id).FirstOrDefault();
		public void SetLayerInset(int index, int l, int t, int r, int b) { }
	}

	[Register("android/graphics/drawable/StateListDrawable", DoNotGenerateAcw = true)]
	public class StateListDrawable : Drawable
	{
		readonly List<(int[] state, Drawable drawable)> states = new();
		public void AddState(int[] stateSet, Drawable drawable) => states.Add((stateSet, drawable));
	}

	[Register("android/graphics/drawable/InsetDrawable", DoNotGenerateAcw = true)]
	public class InsetDrawable : Drawable
	{
		public InsetDrawable(Drawable drawable, int inset) { Drawable = drawable; }
		public InsetDrawable(Drawable drawable, int insetLeft, int insetTop, int insetRight, int insetBottom) { Drawable = drawable; }
		public Drawable Drawable { get; }
	}

	[Register("android/graphics/drawable/RippleDrawable", DoNotGenerateAcw = true)]
	public class RippleDrawable : LayerDrawable
	{
		/// <summary>
		/// The ripple colour and the mask are dropped, and only the content becomes a layer.
		/// </summary>
		public RippleDrawable(ColorStateList color, Drawable content, Drawable mask) : base(content == null ? new Drawable[0] : new[] { content }) { }
	}

	[Register("android/graphics/drawable/Icon", DoNotGenerateAcw = true)]
	public sealed class Icon : Java.Lang.Object
	{
		public int ResId { get; private set; }
		public static Icon CreateWithResource(Android.Content.Context context, int resId) => new Icon { ResId = resId };
		public static Icon CreateWithBitmap(Bitmap bits) => new Icon();
	}
}
