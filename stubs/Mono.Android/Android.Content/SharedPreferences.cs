// Stand-in for Android.Content.ISharedPreferences: key-value settings kept in the device's file
// shared_prefs/NAME.xml, in Android's own format.
using System.Globalization;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Content
{
	[Register("android/content/SharedPreferences", DoNotGenerateAcw = true)]
	public interface ISharedPreferences : IJavaObject
	{
		IDictionary<string, object> All { get; }
		bool Contains(string key);
		string GetString(string key, string defValue);
		int GetInt(string key, int defValue);
		long GetLong(string key, long defValue);
		float GetFloat(string key, float defValue);
		bool GetBoolean(string key, bool defValue);
		ICollection<string> GetStringSet(string key, ICollection<string> defValues);
		ISharedPreferencesEditor Edit();
		void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
		void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
	}

	[Register("android/content/SharedPreferences$Editor", DoNotGenerateAcw = true)]
	public interface ISharedPreferencesEditor : IJavaObject
	{
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutLong(string key, long value);
		ISharedPreferencesEditor PutFloat(string key, float value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
		ISharedPreferencesEditor Remove(string key);
		ISharedPreferencesEditor Clear();
		bool Commit();
		void Apply();
	}

	public interface ISharedPreferencesOnSharedPreferenceChangeListener : IJavaObject
	{
		void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key);
	}

	sealed class FileSharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		static readonly Dictionary<string, FileSharedPreferences> opened = new();

		readonly string path;
		readonly Dictionary<string, object> values = new();
		readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> listeners = new();

		FileSharedPreferences(string path)
		{
			this.path = path;
			if (File.Exists(path))
				Load();
		}

		/// <summary>One object per file, as on a device.</summary>
		public static FileSharedPreferences Open(string path)
		{
			lock (opened) {
				if (!opened.TryGetValue(path, out var prefs))
					opened[path] = prefs = new FileSharedPreferences(path);
				return prefs;
			}
		}

		void Load()
		{
			foreach (var e in XDocument.Load(path).Root.Elements()) {
				string key = (string)e.Attribute("name");
				string value = (string)e.Attribute("value");
				values[key] = e.Name.LocalName switch {
					"string" => e.Value,
					"int" => int.Parse(value, CultureInfo.InvariantCulture),
					"long" => long.Parse(value, CultureInfo.InvariantCulture),
					"float" => float.Parse(value, CultureInfo.InvariantCulture),
					"boolean" => bool.Parse(value),
					"set" => (object)new HashSet<string>(e.Elements().Select(s => s.Value)),
					_ => null,
				};
			}
		}

		void Save()
		{
			var map = new XElement("map", values.Where(p => p.Value != null).Select(p => p.Value switch {
				string s => new XElement("string", new XAttribute("name", p.Key), s),
				int i => new XElement("int", new XAttribute("name", p.Key), new XAttribute("value", i.ToString(CultureInfo.InvariantCulture))),
				long l => new XElement("long", new XAttribute("name", p.Key), new XAttribute("value", l.ToString(CultureInfo.InvariantCulture))),
				float f => new XElement("float", new XAttribute("name", p.Key), new XAttribute("value", f.ToString(CultureInfo.InvariantCulture))),
				bool b => new XElement("boolean", new XAttribute("name", p.Key), new XAttribute("value", b ? "true" : "false")),
				ICollection<string> set => new XElement("set", new XAttribute("name", p.Key), set.Select(s => new XElement("string", s))),
				_ => null,
			}));
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			new XDocument(new XDeclaration("1.0", "utf-8", "yes"), map).Save(path);
		}

		T Get<T>(string key, T defValue)
		{
			lock (values) {
				if (!values.TryGetValue(key, out var v) || v == null)
					return defValue;
				if (v is T t)
					return t;
				throw new Java.Lang.ClassCastException($"{v.GetType().Name} cannot be cast to {typeof(T).Name}");
			}
		}

		public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }
		public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
		public string GetString(string key, string defValue) => Get(key, defValue);
		public int GetInt(string key, int defValue) => Get(key, defValue);
		public long GetLong(string key, long defValue) => Get(key, defValue);
		public float GetFloat(string key, float defValue) => Get(key, defValue);
		public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
		public ICollection<string> GetStringSet(string key, ICollection<string> defValues)
		{
			var set = Get<ICollection<string>>(key, null);
			return set == null ? defValues : new HashSet<string>(set);
		}
		public ISharedPreferencesEditor Edit() => new Editor(this);
		/// <summary>
		/// A list holds the listeners, so one registered twice is called twice and each is held
		/// strongly; Android keeps listeners as weak keys of a map.
		/// </summary>
		public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) => listeners.Add(listener);
		public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) => listeners.Remove(listener);

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly FileSharedPreferences prefs;
			readonly Dictionary<string, object> changes = new();
			bool clear;

			public Editor(FileSharedPreferences prefs)
			{
				this.prefs = prefs;
			}

			ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }
			public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
			public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
			public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
			public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
			public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Put(key, values == null ? null : new HashSet<string>(values));
			public ISharedPreferencesEditor Remove(string key) => Put(key, null);
			public ISharedPreferencesEditor Clear() { clear = true; return this; }

			public bool Commit()
			{
				lock (prefs.values) {
					if (clear)
						prefs.values.Clear();
					foreach (var change in changes) {
						if (change.Value == null)
							prefs.values.Remove(change.Key);
						else
							prefs.values[change.Key] = change.Value;
					}
					prefs.Save();
				}
				// Listeners run on the committing thread, whereas Android posts these
				// notifications to the main thread.
				foreach (var key in changes.Keys)
					foreach (var listener in prefs.listeners.ToList())
						listener.OnSharedPreferenceChanged(prefs, key);
				// Always true, and a failed write throws instead; Android's commit returns false
				// when the write fails.
				return true;
			}

			/// <summary>
			/// Writes the file and notifies listeners before returning, whereas on Android apply
			/// updates memory at once and writes the file in the background.
			/// </summary>
			public void Apply() => Commit();
		}
	}
}
