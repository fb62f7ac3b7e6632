// Stand-in for Android.Graphics.Typeface: a font by name and style; nothing is rendered.
using Android.Runtime;

namespace Android.Graphics
{
	[Register("android/graphics/Typeface", DoNotGenerateAcw = true)]
	public class Typeface : Java.Lang.Object
	{
		public Typeface(string family, TypefaceStyle style)
		{
			Family = family;
			Style = style;
		}

		public string Family { get; }
		public TypefaceStyle Style { get; }
		public bool IsBold => Style.HasFlag(TypefaceStyle.Bold);
		public bool IsItalic => Style.HasFlag(TypefaceStyle.Italic);

		public static readonly Typeface Default = new Typeface("sans-serif", TypefaceStyle.Normal);
		public static readonly Typeface DefaultBold = new Typeface("sans-serif", TypefaceStyle.Bold);
		public static readonly Typeface SansSerif = new Typeface("sans-serif", TypefaceStyle.Normal);
		public static readonly Typeface Serif = new Typeface("serif", TypefaceStyle.Normal);
		public static readonly Typeface Monospace = new Typeface("monospace", TypefaceStyle.Normal);

		public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.Family ?? "sans-serif", style);
		public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName, style);
		/// <summary>
		/// Drops italic and keeps only bold for weights from 600, unlike Android, which keeps the
		/// weight and the italic flag.
		/// </summary>
		public static Typeface Create(Typeface family, int weight, bool italic) => new Typeface(family?.Family ?? "sans-serif", weight >= 600 ? TypefaceStyle.Bold : TypefaceStyle.Normal);
		public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) => new Typeface(path, TypefaceStyle.Normal);
		public static Typeface CreateFromFile(string path) => new Typeface(path, TypefaceStyle.Normal);
	}

	[Flags]
	public enum TypefaceStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldItalic = 3,
	}
}
