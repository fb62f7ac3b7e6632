// Stand-in for Java.Util.Locale: the device's locale (Russian, Russia).
using Android.Runtime;

namespace Java.Util
{
	[Register("java/util/Locale", DoNotGenerateAcw = true)]
	public sealed class Locale : Java.Lang.Object
	{
		public Locale(string language, string country = "")
		{
			Language = language;
			Country = country;
		}

		/// <summary>
		/// A fixed ru_RU here; on Android the default follows the device.
		/// </summary>
		public static Locale Default { get; set; } = new Locale("ru", "RU");

		public static Locale GetDefault() => Default;

		public static readonly Locale English = new Locale("en");
		public static readonly Locale Us = new Locale("en", "US");
		public static readonly Locale Root = new Locale("");

		public string Language { get; }
		public string Country { get; }

		public string ToLanguageTag() => string.IsNullOrEmpty(Country) ? Language : Language + "-" + Country;

		public override string ToString() => string.IsNullOrEmpty(Country) ? Language : Language + "_" + Country;
	}
}
