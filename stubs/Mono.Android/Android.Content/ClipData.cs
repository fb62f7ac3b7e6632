// Stand-in for Android.Content.ClipData and the clipboard: the device's clipboard holds the last
// clip in memory.
using Android.Runtime;

namespace Android.Content
{
	[Register("android/content/ClipData", DoNotGenerateAcw = true)]
	public class ClipData : Java.Lang.Object
	{
		readonly List<Item> items = new();

		/// <summary>
		/// Takes a label and one item, with no MIME types or ClipDescription as Android's
		/// constructors require.
		/// </summary>
		public ClipData(string label, Item item)
		{
			Label = label;
			items.Add(item);
		}

		public string Label { get; }

		public int ItemCount => items.Count;

		public Item GetItemAt(int index) => items[index];

		public void AddItem(Item item) => items.Add(item);

		public static ClipData NewPlainText(string label, string text) => new ClipData(label, new Item(text));

		public class Item : Java.Lang.Object
		{
			public Item(string text)
			{
				Text = text;
			}

			public Item(Android.Net.Uri uri)
			{
				Uri = uri;
			}

			public string Text { get; }
			public Android.Net.Uri Uri { get; }
		}
	}

	[Register("android/content/ClipboardManager", DoNotGenerateAcw = true)]
	public class ClipboardManager : Java.Lang.Object
	{
		public ClipData PrimaryClip { get; set; }

		public bool HasPrimaryClip => PrimaryClip != null;
	}
}
