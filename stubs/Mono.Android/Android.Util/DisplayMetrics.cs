// Stand-in for Android.Util.DisplayMetrics, TypedValue and ComplexUnitType: the stand-in device's
// screen (1080 x 2340 pixels at 3 pixels per dp).
using Android.Runtime;

namespace Android.Util
{
	[Register("android/util/DisplayMetrics", DoNotGenerateAcw = true)]
	public class DisplayMetrics : Java.Lang.Object
	{
		public static DisplayMetrics Device => new DisplayMetrics();

		/// <summary>
		/// A new DisplayMetrics here starts with these device values; on Android the constructor
		/// leaves the fields zero until they are set.
		/// </summary>
		public int WidthPixels { get; set; } = 1080;
		public int HeightPixels { get; set; } = 2340;
		public float Density { get; set; } = 3f;
		public float ScaledDensity { get; set; } = 3f;
		public DisplayMetricsDensity DensityDpi { get; set; } = DisplayMetricsDensity.Xxhigh;
		public float Xdpi { get; set; } = 480f;
		public float Ydpi { get; set; } = 480f;

		internal DisplayMetrics WithFontScale(float fontScale) => new DisplayMetrics {
			WidthPixels = WidthPixels, HeightPixels = HeightPixels, Density = Density,
			ScaledDensity = Density * fontScale, DensityDpi = DensityDpi, Xdpi = Xdpi, Ydpi = Ydpi,
		};
	}

	public enum DisplayMetricsDensity
	{
		Medium = 160,
		High = 240,
		Xhigh = 320,
		Xxhigh = 480,
	}

	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1,
		Sp = 2,
		Pt = 3,
		In = 4,
		Mm = 5,
	}

	[Register("android/util/TypedValue", DoNotGenerateAcw = true)]
	public class TypedValue : Java.Lang.Object
	{
		public int ResourceId { get; set; }
		public int Data { get; set; }
		public int Type { get; set; }

		public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch {
			ComplexUnitType.Dip => value * metrics.Density,
			ComplexUnitType.Sp => value * metrics.ScaledDensity,
			ComplexUnitType.Pt => value * metrics.Xdpi / 72f,
			ComplexUnitType.In => value * metrics.Xdpi,
			ComplexUnitType.Mm => value * metrics.Xdpi / 25.4f,
			_ => value,
		};
	}
}
