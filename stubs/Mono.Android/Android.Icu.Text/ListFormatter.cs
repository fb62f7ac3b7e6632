// Stand-in for Android.Icu.Text.ListFormatter: joins items as Russian does ("a, b и c").
using Android.Runtime;

namespace Android.Icu.Text
{
	[Register("android/icu/text/ListFormatter", DoNotGenerateAcw = true)]
	public sealed class ListFormatter : Java.Lang.Object
	{
		/// <summary>
		/// No locale is consulted here, unlike Android, where the instance follows the default
		/// locale.
		/// </summary>
		public static ListFormatter Instance => new ListFormatter();

		public static ListFormatter GetInstance() => Instance;

		public string Format(params Java.Lang.Object[] items) => Format(items.Select(i => i?.ToString()).ToList());

		public string Format(ICollection<string> items)
		{
			var list = items.ToList();
			return list.Count <= 1 ? string.Concat(list) : string.Join(", ", list.Take(list.Count - 1)) + " и " + list[^1];
		}
	}
}
