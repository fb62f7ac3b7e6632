// The stand-in device's other apps, those a phone comes with (a dialer, mail, contacts, a browser, a
// file viewer): which intents each takes, by action, data scheme and MIME type, so that the package
// manager finds them. None of them runs: what the app hands them stays in OtherAppIntents.
using Android.Content;
using Android.Content.PM;

namespace Android.Host
{
	public sealed partial class Device
	{
		/// <summary>The other apps' intent filters: a null scheme or type takes intents without one; "*" in a type takes any.</summary>
		static readonly (string package, string action, string scheme, string type)[] OtherApps = {
			("com.android.dialer", Intent.ActionDial, "tel", null),
			("com.android.dialer", Intent.ActionCall, "tel", null),
			("com.android.email", Intent.ActionSendto, "mailto", null),
			("com.android.email", Intent.ActionSend, null, "*/*"),
			("com.android.contacts", Intent.ActionInsertOrEdit, null, "vnd.android.cursor.item/*"),
			("com.android.browser", Intent.ActionView, "http", null),
			("com.android.browser", Intent.ActionView, "https", null),
			("com.android.documentsui", Intent.ActionView, "content", "*/*"),
			("com.android.documentsui", Intent.ActionView, "file", "*/*"),
		};

		/// <summary>The apps whose activity takes the intent, one entry each: the app itself (named or matched), then the others.</summary>
		internal List<ResolveInfo> ResolveActivities(Intent intent)
		{
			var packages = OtherApps.Where(a => a.action == intent.Action && a.scheme == intent.Data?.Scheme && TypeMatches(a.type, intent.Type)).Select(a => a.package);
			if ((intent.Component?.Type ?? ResolveComponent(intent, typeof(App.Activity))) != null)
				packages = packages.Prepend(PackageName);
			return packages.Distinct().Select(p => new ResolveInfo()).ToList();
		}

		static bool TypeMatches(string filter, string type) =>
			filter == null ? type == null : filter == "*/*" || type != null && (filter.EndsWith("/*") ? type.StartsWith(filter[..^1]) : type == filter);
	}
}
