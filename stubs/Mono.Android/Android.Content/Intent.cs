// Stand-in for Android.Content.Intent: what to start (a component class or an action) and its
// extras.
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	[Register("android/content/Intent", DoNotGenerateAcw = true)]
	public class Intent : Java.Lang.Object, IParcelable
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionSendto = "android.intent.action.SENDTO";
		public const string ActionCall = "android.intent.action.CALL";
		public const string ActionDial = "android.intent.action.DIAL";
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
		public const string ActionOpenDocumentTree = "android.intent.action.OPEN_DOCUMENT_TREE";
		public const string ActionInsertOrEdit = "android.intent.action.INSERT_OR_EDIT";
		public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public const string CategoryOpenable = "android.intent.category.OPENABLE";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraEmail = "android.intent.extra.EMAIL";
		public const string ExtraStream = "android.intent.extra.STREAM";
		public const string ExtraLocalOnly = "android.intent.extra.LOCAL_ONLY";
		public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
		public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";

		Bundle extras;
		/// <summary>
		/// A list keeps duplicate categories, and Categories gives an empty collection when none
		/// were added; Android keeps categories in a set, and getCategories returns null when there
		/// are none.
		/// </summary>
		readonly List<string> categories = new();

		public Intent()
		{
		}

		public Intent(string action)
		{
			Action = action;
		}

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public Intent(Context packageContext, Type type)
		{
			Component = new ComponentName(packageContext?.PackageName, type);
		}

		/// <summary>
		/// Package and ClipData are not copied, unlike Android's copy constructor, which copies
		/// both.
		/// </summary>
		public Intent(Intent other)
		{
			Action = other.Action;
			Data = other.Data;
			Type = other.Type;
			Flags = other.Flags;
			Component = other.Component;
			categories.AddRange(other.categories);
			if (other.extras != null)
				extras = new Bundle(other.extras);
		}

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }
		public ComponentName Component { get; set; }
		public ClipData ClipData { get; set; }
		public ICollection<string> Categories => categories;

		/// <summary>A copy of the extras, or null when there are none.</summary>
		public Bundle Extras => extras == null ? null : new Bundle(extras);

		Bundle Put() => extras ??= new Bundle();

		public Intent SetAction(string action) { Action = action; return this; }
		/// <summary>
		/// Data and type are kept independently here, whereas on Android setData clears a type set
		/// earlier and setType clears the data.
		/// </summary>
		public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
		public Intent SetType(string type) { Type = type; return this; }
		public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
		public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent AddCategory(string category) { categories.Add(category); return this; }
		public Intent SetClass(Context packageContext, Type type) { Component = new ComponentName(packageContext?.PackageName, type); return this; }
		public Intent SetPackage(string packageName) { Package = packageName; return this; }
		public string Package { get; set; }

		public Intent PutExtras(Bundle bundle) { Put().PutAll(bundle); return this; }
		public Intent PutExtra(string name, string value) { Put().PutString(name, value); return this; }
		public Intent PutExtra(string name, bool value) { Put().PutBoolean(name, value); return this; }
		public Intent PutExtra(string name, int value) { Put().PutInt(name, value); return this; }
		public Intent PutExtra(string name, long value) { Put().PutLong(name, value); return this; }
		public Intent PutExtra(string name, string[] value) { Put().PutStringArray(name, value); return this; }
		public Intent PutExtra(string name, IParcelable value) { Put().PutParcelable(name, value); return this; }
		public Intent PutExtra(string name, Bundle value) { Put().PutBundle(name, value); return this; }
		public Intent PutExtra(string name, Java.IO.ISerializable value) { Put().PutSerializable(name, value); return this; }
		public Intent PutStringArrayListExtra(string name, IList<string> value) { Put().PutStringArrayList(name, value); return this; }

		public bool HasExtra(string name) => extras?.ContainsKey(name) ?? false;
		public void RemoveExtra(string name) => extras?.Remove(name);
		public string GetStringExtra(string name) => extras?.GetString(name);
		public bool GetBooleanExtra(string name, bool defaultValue) => extras?.GetBoolean(name, defaultValue) ?? defaultValue;
		public int GetIntExtra(string name, int defaultValue) => extras?.GetInt(name, defaultValue) ?? defaultValue;
		public long GetLongExtra(string name, long defaultValue) => extras?.GetLong(name, defaultValue) ?? defaultValue;
		public string[] GetStringArrayExtra(string name) => extras?.GetStringArray(name);
		public IList<string> GetStringArrayListExtra(string name) => extras?.GetStringArrayList(name);
		public Java.Lang.Object GetParcelableExtra(string name) => extras?.GetParcelable(name);
		public Bundle GetBundleExtra(string name) => extras?.GetBundle(name);

		public PM.ResolveInfo ResolveActivity(PM.PackageManager pm) => pm.ResolveActivity(this, PM.PackageInfoFlags.MatchDefaultOnly);

		public static Intent CreateChooser(Intent target, string title) =>
			new Intent("android.intent.action.CHOOSER").PutExtra("android.intent.extra.INTENT", target).PutExtra("android.intent.extra.TITLE", title);
	}

	[Flags]
	public enum ActivityFlags
	{
		NoHistory = 0x40000000,
		SingleTop = 0x20000000,
		NewTask = 0x10000000,
		MultipleTask = 0x08000000,
		ClearTop = 0x04000000,
		ForwardResult = 0x02000000,
		ExcludeFromRecents = 0x00800000,
		BroughtToFront = 0x00400000,
		ReorderToFront = 0x00020000,
		NoAnimation = 0x00010000,
		ClearTask = 0x00008000,
		GrantReadUriPermission = 0x00000001,
		GrantWriteUriPermission = 0x00000002,
	}

	[Register("android/content/ComponentName", DoNotGenerateAcw = true)]
	public sealed class ComponentName : Java.Lang.Object
	{
		public ComponentName(string packageName, Type type)
		{
			PackageName = packageName;
			Type = type;
		}

		public string PackageName { get; }

		/// <summary>The managed class of the component.</summary>
		public Type Type { get; }

		public string ClassName => Type?.FullName;
	}

	[Register("android/content/IntentFilter", DoNotGenerateAcw = true)]
	public class IntentFilter : Java.Lang.Object
	{
		readonly List<string> actions = new();

		public IntentFilter()
		{
		}

		public IntentFilter(string action)
		{
			actions.Add(action);
		}

		public void AddAction(string action) => actions.Add(action);

		public bool HasAction(string action) => actions.Contains(action);
	}

	[Register("android/content/BroadcastReceiver", DoNotGenerateAcw = true)]
	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	[Register("android/content/ContentResolver", DoNotGenerateAcw = true)]
	public class ContentResolver : Java.Lang.Object
	{
		/// <summary>
		/// Opens the file at the URI's path whatever the scheme, whereas Android resolves content:
		/// URIs through their provider.
		/// </summary>
		public System.IO.Stream OpenInputStream(Android.Net.Uri uri) => System.IO.File.OpenRead(uri.DevicePath());

		public System.IO.Stream OpenOutputStream(Android.Net.Uri uri) => System.IO.File.Create(uri.DevicePath());

		/// <summary>
		/// Always null, whereas Android asks the URI's provider for its MIME type.
		/// </summary>
		public string GetType(Android.Net.Uri uri) => null;
	}

	[Register("android/content/ContentValues", DoNotGenerateAcw = true)]
	public sealed class ContentValues : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new();

		public void Put(string key, string value) => values[key] = value;
		public void Put(string key, int value) => values[key] = value;
		public void Put(string key, byte[] value) => values[key] = value;
		public string GetAsString(string key) => values.TryGetValue(key, out var v) ? v?.ToString() : null;
	}
}
