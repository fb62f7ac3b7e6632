// Stand-in for Android.OS.Bundle: a map of values by key.
using Android.Runtime;

namespace Android.OS
{
	[Register("android/os/Bundle", DoNotGenerateAcw = true)]
	public sealed class Bundle : Java.Lang.Object, IParcelable
	{
		/// <summary>
		/// A null key throws ArgumentNullException here, from Dictionary, while Android's Bundle
		/// accepts a null key.
		/// </summary>
		readonly Dictionary<string, object> values = new();

		public Bundle()
		{
		}

		public Bundle(Bundle other)
		{
			if (other != null)
				PutAll(other);
		}

		public int Size() => values.Count;

		public bool IsEmpty => values.Count == 0;

		public ICollection<string> KeySet() => values.Keys.ToList();

		public bool ContainsKey(string key) => values.ContainsKey(key);

		public void Remove(string key) => values.Remove(key);

		public void Clear() => values.Clear();

		public void PutAll(Bundle other)
		{
			foreach (var pair in other.values)
				values[pair.Key] = pair.Value;
		}

		internal object Get(string key) => Read<object>(key, null);

		T Read<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

		public void PutString(string key, string value) => values[key] = value;
		public string GetString(string key) => Read<string>(key, null);
		public string GetString(string key, string defaultValue) => Read(key, defaultValue);
		public void PutBoolean(string key, bool value) => values[key] = value;
		public bool GetBoolean(string key, bool defaultValue = false) => Read(key, defaultValue);
		public void PutInt(string key, int value) => values[key] = value;
		public int GetInt(string key, int defaultValue = 0) => Read(key, defaultValue);
		public void PutLong(string key, long value) => values[key] = value;
		public long GetLong(string key, long defaultValue = 0) => Read(key, defaultValue);
		public void PutFloat(string key, float value) => values[key] = value;
		public float GetFloat(string key, float defaultValue = 0) => Read(key, defaultValue);
		public void PutDouble(string key, double value) => values[key] = value;
		public double GetDouble(string key, double defaultValue = 0) => Read(key, defaultValue);
		public void PutStringArray(string key, string[] value) => values[key] = value;
		public string[] GetStringArray(string key) => Read<string[]>(key, null);
		public void PutStringArrayList(string key, IList<string> value) => values[key] = value;
		public IList<string> GetStringArrayList(string key) => Read<IList<string>>(key, null);
		public void PutIntArray(string key, int[] value) => values[key] = value;
		public int[] GetIntArray(string key) => Read<int[]>(key, null);
		public void PutParcelable(string key, IParcelable value) => values[key] = value;
		public Java.Lang.Object GetParcelable(string key) => Read<IParcelable>(key, null) as Java.Lang.Object;
		public void PutSerializable(string key, Java.IO.ISerializable value) => values[key] = value;
		public Java.IO.ISerializable GetSerializable(string key) => Read<Java.IO.ISerializable>(key, null);
		public void PutBundle(string key, Bundle value) => values[key] = value;
		public Bundle GetBundle(string key) => Read<Bundle>(key, null);
	}

	public interface IParcelable : IJavaObject
	{
	}
}
