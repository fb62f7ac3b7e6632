// Stand-in for Android.Views.IMenu and IMenuItem: an options menu kept as a list of items.
using Android.Runtime;

namespace Android.Views
{
	[Register("android/view/Menu", DoNotGenerateAcw = true)]
	public interface IMenu : IJavaObject
	{
		IMenuItem Add(int groupId, int itemId, int order, string title);
		IMenuItem Add(string title);
		IMenuItem FindItem(int id);
		IMenuItem GetItem(int index);
		int Size();
		void Clear();
		void RemoveItem(int id);
	}

	[Register("android/view/MenuItem", DoNotGenerateAcw = true)]
	public interface IMenuItem : IJavaObject
	{
		int ItemId { get; }
		string TitleFormatted { get; }
		IMenuItem SetTitle(string title);
		IMenuItem SetIcon(int iconRes);
		IMenuItem SetVisible(bool visible);
		IMenuItem SetEnabled(bool enabled);
		void SetShowAsAction(ShowAsAction actionEnum);
		bool IsVisible { get; }
		bool IsEnabled { get; }
	}

	sealed class Menu : Java.Lang.Object, IMenu
	{
		readonly List<MenuItem> items = new();

		/// <summary>
		/// The groupId and order are dropped, so items stay in insertion order, unlike Android,
		/// which sorts them by order.
		/// </summary>
		public IMenuItem Add(int groupId, int itemId, int order, string title)
		{
			var item = new MenuItem(itemId, title);
			items.Add(item);
			return item;
		}

		public IMenuItem Add(string title) => Add(0, 0, 0, title);
		public IMenuItem FindItem(int id) => items.FirstOrDefault(i => i.ItemId == id);
		public IMenuItem GetItem(int index) => items[index];
		public int Size() => items.Count;
		public void Clear() => items.Clear();
		public void RemoveItem(int id) => items.RemoveAll(i => i.ItemId == id);
	}

	sealed class MenuItem : Java.Lang.Object, IMenuItem
	{
		public MenuItem(int id, string title)
		{
			ItemId = id;
			TitleFormatted = title;
		}

		public int ItemId { get; }
		public string TitleFormatted { get; private set; }
		public bool IsVisible { get; private set; } = true;
		public bool IsEnabled { get; private set; } = true;
		public IMenuItem SetTitle(string title) { TitleFormatted = title; return this; }
		/// <summary>
		/// The icon and the show-as-action value below are not kept.
		/// </summary>
		public IMenuItem SetIcon(int iconRes) => this;
		public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
		public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
		public void SetShowAsAction(ShowAsAction actionEnum) { }
	}

	/// <summary>The home (up) item that a toolbar's navigation button stands for.</summary>
	static class HomeMenuItem
	{
		public static IMenuItem Create() => new MenuItem(Android.Resource.Id.Home, null);
	}
}
