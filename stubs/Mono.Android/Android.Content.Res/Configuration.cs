// Stand-in for Android.Content.Res.Configuration: the device's configuration (portrait phone).
using Android.Runtime;

namespace Android.Content.Res
{
	[Register("android/content/res/Configuration", DoNotGenerateAcw = true)]
	public sealed class Configuration : Java.Lang.Object
	{
		public Configuration()
		{
		}

		public Configuration(Configuration other)
		{
			SetTo(other);
		}

		public float FontScale { get; set; } = 1f;
		/// <summary>
		/// A new Configuration here already describes a portrait 480 dpi, 360 by 780 dp phone,
		/// where Android's leaves these undefined.
		/// </summary>
		public Orientation Orientation { get; set; } = Orientation.Portrait;
		public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
		public UiMode UiMode { get; set; } = UiMode.NightNo | UiMode.TypeNormal;
		public int DensityDpi { get; set; } = 480;
		public int ScreenWidthDp { get; set; } = 360;
		public int ScreenHeightDp { get; set; } = 780;

		public void SetTo(Configuration other)
		{
			FontScale = other.FontScale;
			Orientation = other.Orientation;
			Locale = other.Locale;
			UiMode = other.UiMode;
			DensityDpi = other.DensityDpi;
			ScreenWidthDp = other.ScreenWidthDp;
			ScreenHeightDp = other.ScreenHeightDp;
		}
	}

	public enum Orientation
	{
		Undefined = 0,
		Portrait = 1,
		Landscape = 2,
	}

	[Flags]
	public enum UiMode
	{
		TypeNormal = 1,
		NightNo = 16,
		NightYes = 32,
		NightMask = 48,
	}
}
