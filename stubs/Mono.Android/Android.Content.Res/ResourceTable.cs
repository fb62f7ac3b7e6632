// Part of the stand-in host: the app's resources as the device reads them at run time. Ids and
// names come from the app's generated Resource class (and Android.Resource for the framework's),
// values from the values XML under the app's Resources folder, layouts from its layout folder.
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res
{
	sealed class ResourceTable
	{
		static readonly Dictionary<string, string> typeNames = new() {
			["Dimension"] = "dimen", ["Animation"] = "anim", ["Attribute"] = "attr", ["Boolean"] = "bool",
		};

		readonly Dictionary<int, (string type, string name)> names = new();
		readonly Dictionary<(string type, string name), int> ids = new();
		readonly Dictionary<(string type, string name), XElement> values = new();

		public static ResourceTable Current { get; private set; } = new ResourceTable();

		public string Folder { get; private set; }

		public static void Load(Assembly app, string folder)
		{
			var table = new ResourceTable { Folder = folder };
			table.AddIds(typeof(Android.Resource), "android");
			var resource = app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
			if (resource != null)
				table.AddIds(resource, null);
			// Of the framework's colours, only white, black and transparent have values here, so
			// asking for any other android colour throws NotFoundException.
			foreach (var (name, value) in new[] { ("white", "#ffffffff"), ("black", "#ff000000"), ("transparent", "#00000000") })
				table.values[("color", "android:" + name)] = new XElement("color", new XAttribute("name", "android:" + name), value);
			string valuesFolder = System.IO.Path.Combine(folder, "values");
			if (Directory.Exists(valuesFolder)) {
				foreach (var file in Directory.GetFiles(valuesFolder, "*.xml").OrderBy(f => f, StringComparer.Ordinal)) {
					foreach (var e in XDocument.Load(file).Root.Elements()) {
						string type = e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName;
						if (type == "string-array" || type == "integer-array")
							type = "array";
						string name = (string)e.Attribute("name");
						if (type != null && name != null)
							table.values[(type, name)] = e;
					}
				}
			}
			Current = table;
		}

		void AddIds(Type resource, string package)
		{
			foreach (var nested in resource.GetNestedTypes(BindingFlags.Public)) {
				string type = typeNames.TryGetValue(nested.Name, out var t) ? t : nested.Name.ToLowerInvariant();
				foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static)) {
					if (field.FieldType != typeof(int))
						continue;
					int id = (int)field.GetValue(null);
					// The framework's names as Android spells them ("transparent" for Transparent);
					// the C# spelling finds the id too.
					string name = package == null ? field.Name : package + ":" + char.ToLowerInvariant(field.Name[0]) + field.Name.Substring(1);
					names.TryAdd(id, (type, name));
					ids.TryAdd((type, name), id);
					if (package != null)
						ids.TryAdd((type, package + ":" + field.Name), id);
				}
			}
		}

		public bool TryGetName(int id, out string type, out string name)
		{
			bool found = names.TryGetValue(id, out var entry);
			(type, name) = entry;
			return found;
		}

		public string NameOf(int id) => names.TryGetValue(id, out var entry) ? entry.name : null;

		public int IdOf(string type, string name) => ids.TryGetValue((type, name), out int id) ? id : 0;

		/// <summary>The id a reference such as "@string/x", "@+id/x" or "@android:color/white" names.</summary>
		public int IdOfReference(string reference)
		{
			if (string.IsNullOrEmpty(reference) || (reference[0] != '@' && reference[0] != '?'))
				return 0;
			string body = reference.Substring(1).TrimStart('+');
			string package = null;
			int colon = body.IndexOf(':');
			if (colon >= 0) {
				package = body.Substring(0, colon);
				body = body.Substring(colon + 1);
			}
			int slash = body.IndexOf('/');
			if (slash < 0)
				return 0;
			string type = body.Substring(0, slash), name = body.Substring(slash + 1);
			return IdOf(type, package == "android" ? "android:" + name : name);
		}

		XElement Value(int id, string type)
		{
			if (!names.TryGetValue(id, out var entry))
				throw new Resources.NotFoundException($"Resource ID #0x{id:x}");
			return values.TryGetValue((type ?? entry.type, entry.name), out var e) ? e
				: throw new Resources.NotFoundException($"Resource ID #0x{id:x} ({entry.type}/{entry.name}) has no value");
		}

		/// <summary>A value's text, with references to other values followed.</summary>
		string Resolve(string text, string type)
		{
			for (int i = 0; i < 10 && text != null && text.StartsWith("@"); i++) {
				int id = IdOfReference(text);
				if (id == 0)
					break;
				text = Value(id, null).Value;
			}
			return text;
		}

		public string GetString(int id) => Unescape(Resolve(Value(id, "string").Value, "string"));

		public string[] GetStringArray(int id) => Value(id, "array").Elements("item").Select(e => Unescape(Resolve(e.Value, "string"))).ToArray();

		public string GetQuantityString(int id, int quantity)
		{
			var items = Value(id, "plurals").Elements("item").ToDictionary(e => (string)e.Attribute("quantity"), e => e.Value);
			// The zero item is used for 0 whenever one is present, unlike Android, which uses only
			// the locale's plural categories, and Russian has no zero category.
			string key = quantity == 0 && items.ContainsKey("zero") ? "zero" : PluralCategory(quantity);
			return Unescape(Resolve(items.TryGetValue(key, out var s) ? s : items.GetValueOrDefault("other") ?? items.Values.First(), "string"));
		}

		/// <summary>The plural category of a number in Russian, the app's language.</summary>
		static string PluralCategory(int n)
		{
			// The rules are fixed to Russian whatever Configuration.Locale says, where Android
			// follows the locale: 21 gives one, 22 gives few, and 12 and 25 give many.
			int mod10 = n % 10, mod100 = n % 100;
			if (mod10 == 1 && mod100 != 11)
				return "one";
			if (mod10 >= 2 && mod10 <= 4 && (mod100 < 12 || mod100 > 14))
				return "few";
			return "many";
		}

		public Android.Graphics.Color GetColor(int id)
		{
			if (TryGetName(id, out string type, out _) && type == "drawable")
				return Android.Graphics.Color.Transparent;
			return ParseColor(Resolve(Value(id, "color").Value, "color"));
		}

		public static Android.Graphics.Color ParseColor(string text) => Android.Graphics.Color.ParseColor(text);

		public bool IsColor(int id) => TryGetName(id, out string type, out string name) && (type == "color" || values.ContainsKey(("color", name)) && type != "drawable");

		public float GetDimension(int id, Android.Util.DisplayMetrics metrics) => ParseDimension(Resolve(Value(id, "dimen").Value, "dimen"), metrics);

		public static float ParseDimension(string text, Android.Util.DisplayMetrics metrics)
		{
			text = text.Trim();
			string unit = new string(text.Reverse().TakeWhile(char.IsLetter).Reverse().ToArray());
			float number = float.Parse(text.Substring(0, text.Length - unit.Length), CultureInfo.InvariantCulture);
			return unit switch {
				"dp" or "dip" => number * metrics.Density,
				"sp" => number * metrics.ScaledDensity,
				"pt" => number * metrics.Xdpi / 72f,
				"in" => number * metrics.Xdpi,
				"mm" => number * metrics.Xdpi / 25.4f,
				_ => number,
			};
		}

		public int GetInteger(int id) => int.Parse(Resolve(Value(id, "integer").Value, "integer"), CultureInfo.InvariantCulture);

		public bool GetBoolean(int id) => bool.Parse(Resolve(Value(id, "bool").Value, "bool"));

		public string FilePath(int id, string folder)
		{
			if (!names.TryGetValue(id, out var entry))
				throw new Resources.NotFoundException($"Resource ID #0x{id:x}");
			// Only a file named entry plus .xml is found, where Android reads a raw resource from
			// the app package whatever its extension.
			string path = System.IO.Path.Combine(Folder ?? "", folder ?? entry.type, entry.name + ".xml");
			return System.IO.File.Exists(path) ? path : throw new Resources.NotFoundException($"Resource ID #0x{id:x} ({entry.type}/{entry.name}): no file {path}");
		}

		/// <summary>Android's string escapes: \n, \t, \', \", \\ and surrounding quotes.</summary>
		static string Unescape(string s)
		{
			if (s == null)
				return null;
			if (s.Length >= 2 && s[0] == '"' && s[^1] == '"')
				s = s.Substring(1, s.Length - 2);
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					char c = s[++i];
					sb.Append(c switch { 'n' => '\n', 't' => '\t', _ => c });
				} else
					sb.Append(s[i]);
			}
			return sb.ToString();
		}
	}
}
