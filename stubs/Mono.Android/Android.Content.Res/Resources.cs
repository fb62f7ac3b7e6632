// Stand-in for Android.Content.Res.Resources: the app's strings, colours, dimensions and drawables,
// read from its resources (see ResourceTable).
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
	[Register("android/content/res/Resources", DoNotGenerateAcw = true)]
	public partial class Resources : Java.Lang.Object
	{
		public Resources(Configuration configuration, DisplayMetrics metrics)
		{
			Configuration = configuration;
			DisplayMetrics = metrics;
		}

		ResourceTable Table => ResourceTable.Current;

		public Configuration Configuration { get; }

		public DisplayMetrics DisplayMetrics { get; }

		public static Resources System { get; } = new Resources(new Configuration(), DisplayMetrics.Device);

		public string GetString(int id) => Table.GetString(id);

		public string GetString(int id, params Java.Lang.Object[] formatArgs) => JavaFormat.Format(Table.GetString(id), formatArgs);

		public string GetText(int id) => Table.GetString(id);

		public Java.Lang.ICharSequence GetTextFormatted(int id) => new Java.Lang.String(Table.GetString(id));

		public string[] GetStringArray(int id) => Table.GetStringArray(id);

		public string GetQuantityString(int id, int quantity) => Table.GetQuantityString(id, quantity);

		public string GetQuantityString(int id, int quantity, params Java.Lang.Object[] formatArgs) => JavaFormat.Format(Table.GetQuantityString(id, quantity), formatArgs);

		public Android.Graphics.Color GetColor(int id) => Table.GetColor(id);

		/// <summary>
		/// The theme is ignored, as it is in every themed overload here, while Android uses it to
		/// resolve theme attribute references.
		/// </summary>
		public Android.Graphics.Color GetColor(int id, Theme theme) => Table.GetColor(id);

		/// <summary>
		/// Always a one-colour list with no states, where Android parses a colour selector into
		/// per-state colours.
		/// </summary>
		public ColorStateList GetColorStateList(int id) => ColorStateList.ValueOf(Table.GetColor(id));

		public ColorStateList GetColorStateList(int id, Theme theme) => GetColorStateList(id);

		public float GetDimension(int id) => Table.GetDimension(id, DisplayMetricsScaled);

		public int GetDimensionPixelSize(int id)
		{
			float value = GetDimension(id);
			int size = (int)(value + 0.5f);
			return size != 0 ? size : value == 0 ? 0 : value > 0 ? 1 : -1;
		}

		public int GetDimensionPixelOffset(int id) => (int)GetDimension(id);

		public int GetInteger(int id) => Table.GetInteger(id);

		public bool GetBoolean(int id) => Table.GetBoolean(id);

		public Android.Graphics.Drawables.Drawable GetDrawable(int id) => GetDrawable(id, null);

		public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme) => Android.Graphics.Drawables.Drawable.FromResource(this, id);

		public string GetResourceEntryName(int id) => Table.NameOf(id) ?? throw new NotFoundException($"Resource ID #0x{id:x}");

		public string GetResourceName(int id) => Table.TryGetName(id, out string type, out string name) ? $"{type}/{name}" : throw new NotFoundException($"Resource ID #0x{id:x}");

		/// <summary>
		/// defPackage is ignored and name is taken as a bare entry name, while Android also accepts
		/// the package:type/entry form.
		/// </summary>
		public int GetIdentifier(string name, string defType, string defPackage) => Table.IdOf(defType, name);

		public global::System.IO.Stream OpenRawResource(int id) => global::System.IO.File.OpenRead(Table.FilePath(id, "raw"));

		DisplayMetrics DisplayMetricsScaled => DisplayMetrics.WithFontScale(Configuration.FontScale);

		[Register("android/content/res/Resources$Theme", DoNotGenerateAcw = true)]
		public sealed class Theme : Java.Lang.Object
		{
			/// <summary>The stand-in applies no theme attributes: none resolves.</summary>
			public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs) => false;

			public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray(null, attrs);

			public void ApplyStyle(int resId, bool force)
			{
			}
		}

		[Register("android/content/res/Resources$NotFoundException", DoNotGenerateAcw = true)]
		public class NotFoundException : Java.Lang.RuntimeException
		{
			public NotFoundException() { }
			public NotFoundException(string name) : base(name) { }
		}
	}

	/// <summary>Java's String.format for the patterns Android strings use (%s, %d, %1$s, %.1f, %%).</summary>
	static class JavaFormat
	{
		public static string Format(string format, object[] args)
		{
			var sb = new global::System.Text.StringBuilder();
			int next = 0;
			var pattern = new global::System.Text.RegularExpressions.Regex(@"%(?:(\d+)\$)?([-#+ 0,(]*)(\d+)?(?:\.(\d+))?([sdfxXc%n])");
			int last = 0;
			foreach (global::System.Text.RegularExpressions.Match m in pattern.Matches(format)) {
				sb.Append(format, last, m.Index - last);
				last = m.Index + m.Length;
				char conversion = m.Groups[5].Value[0];
				if (conversion == '%') { sb.Append('%'); continue; }
				if (conversion == 'n') { sb.Append('\n'); continue; }
				int index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
				// A missing argument becomes null, which prints null for %s and 0 for %d, where
				// Java's String.format throws.
				object arg = index < args.Length ? args[index] : null;
				object value = arg is Java.Lang.Object o ? (object)JavaValue(o) : arg;
				string text = conversion switch {
					'd' => Convert.ToInt64(value).ToString(global::System.Globalization.CultureInfo.InvariantCulture),
					'f' => Convert.ToDouble(value).ToString("F" + (m.Groups[4].Success ? m.Groups[4].Value : "6"), global::System.Globalization.CultureInfo.InvariantCulture),
					'x' => Convert.ToInt64(value).ToString("x"),
					'X' => Convert.ToInt64(value).ToString("X"),
					_ => value?.ToString() ?? "null",
				};
				if (m.Groups[3].Success) {
					int width = int.Parse(m.Groups[3].Value);
					// Only the - and 0 flags take effect; +, space, comma, # and ( are accepted
					// but ignored, unlike in Java.
					text = m.Groups[2].Value.Contains('-') ? text.PadRight(width) : text.PadLeft(width, m.Groups[2].Value.Contains('0') ? '0' : ' ');
				}
				sb.Append(text);
			}
			sb.Append(format, last, format.Length - last);
			return sb.ToString();
		}

		static object JavaValue(Java.Lang.Object o) => o is Java.Lang.Number n ? n.Value : o is Java.Lang.Integer i ? i.IntValue() : o is Java.Lang.Boolean b ? b.BooleanValue() : o.ToString();
	}
}
