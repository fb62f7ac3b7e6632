// Stand-in for Android.Graphics.Color: an ARGB colour value.
using System.Globalization;

namespace Android.Graphics
{
	public struct Color : IEquatable<Color>
	{
		readonly int argb;

		public Color(int argb)
		{
			this.argb = argb;
		}

		public Color(int r, int g, int b) : this(r, g, b, 255)
		{
		}

		public Color(int r, int g, int b, int a)
		{
			argb = (a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff);
		}

		public byte A { get => (byte)(argb >> 24); set => this = new Color(R, G, B, value); }
		public byte R { get => (byte)(argb >> 16); set => this = new Color(value, G, B, A); }
		public byte G { get => (byte)(argb >> 8); set => this = new Color(R, value, B, A); }
		public byte B { get => (byte)argb; set => this = new Color(R, G, value, A); }

		public int ToArgb() => argb;

		public static implicit operator int(Color color) => color.argb;

		public static bool operator ==(Color a, Color b) => a.argb == b.argb;
		public static bool operator !=(Color a, Color b) => a.argb != b.argb;
		public bool Equals(Color other) => other.argb == argb;
		public override bool Equals(object obj) => obj is Color other && Equals(other);
		public override int GetHashCode() => argb;
		public override string ToString() => $"#{(uint)argb:X8}";

		public static Color Argb(int a, int r, int g, int b) => new Color(r, g, b, a);
		public static Color Rgb(int r, int g, int b) => new Color(r, g, b);
		public static int GetAlphaComponent(int color) => (color >> 24) & 0xff;
		public static int GetRedComponent(int color) => (color >> 16) & 0xff;
		public static int GetGreenComponent(int color) => (color >> 8) & 0xff;
		public static int GetBlueComponent(int color) => color & 0xff;

		/// <summary>Parses "#RGB", "#ARGB", "#RRGGBB" or "#AARRGGBB".</summary>
		public static Color ParseColor(string colorString)
		{
			// Unlike Android, the '#' is optional, three- and four-digit forms are accepted, and
			// colour names such as "red" throw.
			string hex = colorString?.Trim().TrimStart('#') ?? throw new Java.Lang.IllegalArgumentException("Unknown color");
			if (hex.Length == 3 || hex.Length == 4)
				hex = string.Concat(hex.Select(c => new string(c, 2)));
			if (hex.Length == 6)
				hex = "FF" + hex;
			if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value))
				throw new Java.Lang.IllegalArgumentException("Unknown color");
			return new Color(unchecked((int)value));
		}

		public static Color Transparent => new Color(0);
		public static Color Black => new Color(unchecked((int)0xFF000000));
		public static Color White => new Color(unchecked((int)0xFFFFFFFF));
		public static Color Gray => new Color(unchecked((int)0xFF888888));
		public static Color DarkGray => new Color(unchecked((int)0xFF444444));
		public static Color LightGray => new Color(unchecked((int)0xFFCCCCCC));
		public static Color Red => new Color(unchecked((int)0xFFFF0000));
		public static Color Green => new Color(unchecked((int)0xFF00FF00));
		public static Color Blue => new Color(unchecked((int)0xFF0000FF));
	}
}
