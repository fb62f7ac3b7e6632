// The stand-in device's intent resolution: an intent that names no component goes to the app's
// component whose [IntentFilter] matches it (action, categories, data scheme and host), the way a
// device matches the components the app's manifest declares; and intents that other apps send.
using System.Reflection;
using Android.App;
using Android.Content;

namespace Android.Host
{
	public sealed partial class Device
	{
		/// <summary>
		/// Another app (a browser, a mail client) starts the intent: it opens the app's exported
		/// activity that matches it, in a new task. False when none matches.
		/// </summary>
		public bool Open(Intent intent)
		{
			var type = ResolveComponent(intent, typeof(Activity));
			if (type?.GetCustomAttribute<ActivityAttribute>()?.Exported != true)
				return false;
			StartActivity(null, new Intent(intent) { Component = new ComponentName(PackageName, type) }.AddFlags(ActivityFlags.NewTask), null);
			return true;
		}

		/// <summary>The last intent the app handed to another app (a chooser's, its target): action, data, type, extras.</summary>
		string LastSentLine()
		{
			var intent = OtherAppIntents.LastOrDefault();
			if (intent?.Action == "android.intent.action.CHOOSER" && intent.GetParcelableExtra("android.intent.extra.INTENT") is Intent target)
				intent = target;
			if (intent == null)
				return null;
			var extras = intent.Extras;
			var words = new[] { intent.Action, intent.Data?.ToString(), intent.Type }
				.Concat(extras?.KeySet().Select(k => k + "=" + (extras.Get(k) is string[] many ? string.Join(",", many) : extras.Get(k))) ?? Enumerable.Empty<string>());
			return "sent to another app: " + string.Join(" ", words.Where(w => w != null));
		}

		/// <summary>
		/// The app's component of the kind (Activity, Service) whose intent filter matches the
		/// intent, or null. An activity is started only through a filter with the default category.
		/// </summary>
		internal Type ResolveComponent(Intent intent, Type kind)
		{
			if (intent?.Action == null || (intent.Package != null && intent.Package != PackageName))
				return null;
			var categories = kind == typeof(Activity) ? intent.Categories.Append(Intent.CategoryDefault) : intent.Categories;
			return App.GetTypes().FirstOrDefault(t => kind.IsAssignableFrom(t)
				&& t.GetCustomAttributes<IntentFilterAttribute>().Any(f => Matches(f, intent.Action, categories, intent.Data)));
		}

		static bool Matches(IntentFilterAttribute filter, string action, IEnumerable<string> categories, Android.Net.Uri data)
		{
			if (!filter.Actions.Contains(action) || !categories.All(c => filter.Categories?.Contains(c) == true))
				return false;
			var schemes = (filter.DataSchemes ?? Array.Empty<string>()).Append(filter.DataScheme).Where(s => s != null).ToList();
			var hosts = (filter.DataHosts ?? Array.Empty<string>()).Append(filter.DataHost).Where(h => h != null).ToList();
			if (data == null)
				return schemes.Count == 0;
			return schemes.Contains(data.Scheme) && (hosts.Count == 0 || hosts.Any(h => string.Equals(h, data.Host, StringComparison.OrdinalIgnoreCase)));
		}
	}
}
