// Stand-in for Android.Runtime's Java collections: managed views over a java.util.List (a
// List<object> on the Java side), a Java array and a java.util.Map.
using System.Collections;
using Java.Interop;

namespace Android.Runtime
{
	/// <summary>
	/// Only Count is offered by this non-generic list; Android's JavaList also works as a
	/// System.Collections.IList.
	/// </summary>
	[Register("java/util/ArrayList", DoNotGenerateAcw = true)]
	public class JavaList : Java.Lang.Object
	{
		protected List<object> Items => (List<object>)JniHandles.Get(Handle);

		public JavaList() : base(JniHandles.Of(new List<object>()), JniHandleOwnership.DoNotTransfer)
		{
		}

		public JavaList(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public int Count => Items.Count;
	}

	public class JavaList<T> : JavaList, IList<T>
	{
		public JavaList()
		{
		}

		public JavaList(IEnumerable<T> items)
		{
			foreach (var item in items)
				Add(item);
		}

		public JavaList(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public static IntPtr ToLocalJniHandle(IList<T> items) =>
			items == null ? IntPtr.Zero : items is JavaList<T> list ? list.Handle : new JavaList<T>(items).Handle;

		public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) =>
			handle == IntPtr.Zero ? null : new JavaList<T>(handle, transfer);

		public T this[int index] { get => FromJava<T>(Items[index]); set => Items[index] = ToJava(value); }
		public bool IsReadOnly => false;
		public void Add(T item) => Items.Add(ToJava(item));
		public void Clear() => Items.Clear();
		public bool Contains(T item) => IndexOf(item) >= 0;
		public void CopyTo(T[] array, int arrayIndex) { foreach (var item in this) array[arrayIndex++] = item; }
		public int IndexOf(T item) => Items.IndexOf(ToJava(item));
		public void Insert(int index, T item) => Items.Insert(index, ToJava(item));
		public bool Remove(T item) { int i = IndexOf(item); if (i >= 0) Items.RemoveAt(i); return i >= 0; }
		public void RemoveAt(int index) => Items.RemoveAt(index);
		public IEnumerator<T> GetEnumerator() { for (int i = 0; i < Count; i++) yield return this[i]; }
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class JavaArray<T> : Java.Lang.Object, IList<T>
	{
		Array Items => (Array)JniHandles.Get(Handle);

		public JavaArray(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) =>
			handle == IntPtr.Zero ? null : new JavaArray<T>(handle, transfer);

		public static IntPtr ToLocalJniHandle(IList<T> items)
		{
			if (items == null)
				return IntPtr.Zero;
			if (items is JavaArray<T> array)
				return array.Handle;
			var java = new object[items.Count];
			for (int i = 0; i < java.Length; i++)
				java[i] = ToJava(items[i]);
			return JniHandles.Of(typeof(T).IsPrimitive || typeof(T) == typeof(string) ? items.ToArray() : java);
		}

		public T this[int index] { get => FromJava<T>(Items.GetValue(index)); set => Items.SetValue(ToJava(value), index); }
		public int Count => Items.Length;
		public bool IsReadOnly => false;
		public void Add(T item) => throw new NotSupportedException();
		public void Clear() => throw new NotSupportedException();
		public bool Contains(T item) => IndexOf(item) >= 0;
		public void CopyTo(T[] array, int arrayIndex) { foreach (var item in this) array[arrayIndex++] = item; }
		public int IndexOf(T item) => Array.IndexOf(Items, ToJava(item));
		public void Insert(int index, T item) => throw new NotSupportedException();
		public bool Remove(T item) => throw new NotSupportedException();
		public void RemoveAt(int index) => throw new NotSupportedException();
		public IEnumerator<T> GetEnumerator() { for (int i = 0; i < Count; i++) yield return this[i]; }
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	[Register("java/util/HashMap", DoNotGenerateAcw = true)]
	public class JavaDictionary<K, V> : Java.Lang.Object, IDictionary<K, V>
	{
		/// <summary>
		/// A null key throws ArgumentNullException here, from Dictionary, while java.util.HashMap
		/// accepts a null key.
		/// </summary>
		Dictionary<object, object> Items => (Dictionary<object, object>)JniHandles.Get(Handle);

		public JavaDictionary() : base(JniHandles.Of(new Dictionary<object, object>()), JniHandleOwnership.DoNotTransfer)
		{
		}

		public JavaDictionary(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) =>
			handle == IntPtr.Zero ? null : new JavaDictionary<K, V>(handle, transfer);

		public static IntPtr ToLocalJniHandle(IDictionary<K, V> items)
		{
			if (items == null)
				return IntPtr.Zero;
			if (items is JavaDictionary<K, V> map)
				return map.Handle;
			var copy = new JavaDictionary<K, V>();
			foreach (var pair in items)
				copy.Add(pair);
			return copy.Handle;
		}

		public V this[K key] { get => FromJava<V>(Items[ToJava(key)]); set => Items[ToJava(key)] = ToJava(value); }
		public ICollection<K> Keys => Items.Keys.Select(FromJava<K>).ToList();
		public ICollection<V> Values => Items.Values.Select(FromJava<V>).ToList();
		public int Count => Items.Count;
		public bool IsReadOnly => false;
		public void Add(K key, V value) => Items.Add(ToJava(key), ToJava(value));
		public void Add(KeyValuePair<K, V> item) => Add(item.Key, item.Value);
		public void Clear() => Items.Clear();
		public bool Contains(KeyValuePair<K, V> item) => TryGetValue(item.Key, out var v) && Equals(v, item.Value);
		public bool ContainsKey(K key) => Items.ContainsKey(ToJava(key));
		public void CopyTo(KeyValuePair<K, V>[] array, int arrayIndex) { foreach (var pair in this) array[arrayIndex++] = pair; }
		public bool Remove(K key) => Items.Remove(ToJava(key));
		public bool Remove(KeyValuePair<K, V> item) => Contains(item) && Remove(item.Key);
		public bool TryGetValue(K key, out V value)
		{
			var found = Items.TryGetValue(ToJava(key), out var java);
			value = found ? FromJava<V>(java) : default;
			return found;
		}
		public IEnumerator<KeyValuePair<K, V>> GetEnumerator() =>
			Items.Select(p => new KeyValuePair<K, V>(FromJava<K>(p.Key), FromJava<V>(p.Value))).GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
