// The stand-in host's screen and hands: what a person sees (the top activity, its fragments, its
// windows' view trees) and does (tap, type, tap a list's item, back). Views are named by their id
// (or, lacking one, by their text).
using System.Text;
using Android.App;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
	public sealed partial class Device
	{
		/// <summary>The screen as text: activity, fragments, then each window's views (topmost first).</summary>
		public string Screen()
		{
			var sb = new StringBuilder();
			var top = TopActivity;
			if (top == null)
				return "(no activity)\n";
			sb.Append("activity ").Append(top.GetType().FullName).Append('\n');
			if (!string.IsNullOrEmpty(top.Title))
				sb.Append("title \"").Append(top.Title).Append("\"\n");
			foreach (var line in FragmentLines(top))
				sb.Append(line).Append('\n');
			foreach (var window in Windows) {
				sb.Append(window == top.Window ? "window\n" : "dialog\n");
				Print(sb, window.DecorView, 1);
			}
			if (LastToast != null)
				sb.Append("toast \"").Append(LastToast).Append("\"\n");
			if (OtherAppIntents.Count > 0)
				sb.Append("other app \"").Append(OtherAppIntents[^1].Action).Append(' ').Append(OtherAppIntents[^1].Data).Append("\"\n");
			return sb.ToString();
		}

		/// <summary>The fragments an activity shows (set by AndroidX's FragmentActivity).</summary>
		internal static Func<Activity, IEnumerable<string>> FragmentLines { get; set; } = a => Enumerable.Empty<string>();

		static void Print(StringBuilder sb, View view, int depth)
		{
			sb.Append(' ', depth * 2).Append(Describe(view)).Append('\n');
			if (view.Visibility != ViewStates.Visible)
				return;
			foreach (var child in VisibleChildren(view))
				Print(sb, child, depth + 1);
		}

		/// <summary>One line for a view: class, #id, text, state.</summary>
		public static string Describe(View view)
		{
			var sb = new StringBuilder(view.GetType().Name);
			string id = view.Id != View.NoId ? ResourceTable.Current.NameOf(view.Id) : null;
			if (id != null)
				sb.Append(" #").Append(id);
			if (view is TextView text) {
				if (!string.IsNullOrEmpty(text.Text))
					sb.Append(" \"").Append(text.Text.Replace("\n", "\\n")).Append('"');
				else if (!string.IsNullOrEmpty(text.Hint))
					sb.Append(" hint \"").Append(text.Hint.Replace("\n", "\\n")).Append('"');
				if (!string.IsNullOrEmpty(text.Error))
					sb.Append(" error \"").Append(text.Error).Append('"');
			}
			if (view is ImageView image && image.ImageResource != 0)
				sb.Append(" @").Append(ResourceTable.Current.NameOf(image.ImageResource));
			foreach (var drawn in DrawnTexts(view))
				sb.Append(" drawn \"").Append(drawn).Append('"');
			if (view is CompoundButton compound && compound.Checked)
				sb.Append(" [checked]");
			if (view.Visibility == ViewStates.Gone)
				sb.Append(" [gone]");
			else if (view.Visibility == ViewStates.Invisible)
				sb.Append(" [invisible]");
			if (!view.Enabled)
				sb.Append(" [disabled]");
			if (view.Selected)
				sb.Append(" [selected]");
			return sb.ToString();
		}

		/// <summary>The texts a view of the app draws itself (its own OnDraw), as it would on the screen.</summary>
		static List<string> DrawnTexts(View view)
		{
			var onDraw = view.GetType().GetMethod("OnDraw", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, new[] { typeof(Android.Graphics.Canvas) });
			if (onDraw.DeclaringType.Assembly == typeof(View).Assembly)
				return new List<string>();
			var canvas = new Android.Graphics.Canvas(view.Width, view.Height);
			view.Draw(canvas);
			return canvas.Texts;
		}

		/// <summary>The children a person sees: a pager shows only its current page.</summary>
		internal static Func<View, IEnumerable<View>> VisibleChildrenOf { get; set; } = v => v is ViewGroup g ? g.Children : Enumerable.Empty<View>();

		static IEnumerable<View> VisibleChildren(View view) => VisibleChildrenOf(view);

		/// <summary>
		/// The first shown view with the id (by name), topmost window first; lacking one, the first
		/// shown text view with that text (or, empty, that hint) (a view the app made without an id) or
		/// image view showing "@" and that image's name.
		/// </summary>
		public View Find(string idName)
		{
			foreach (var byText in new[] { false, true }) {
				foreach (var window in Windows) {
					var found = Find(window.DecorView, idName, byText);
					if (found != null)
						return found;
				}
			}
			return null;
		}

		static View Find(View view, string name, bool byText)
		{
			if (view.Visibility != ViewStates.Visible)
				return null;
			if (byText ? view is TextView text && (text.Text == name || string.IsNullOrEmpty(text.Text) && text.Hint == name)
					|| view is ImageView image && image.ImageResource != 0 && "@" + ResourceTable.Current.NameOf(image.ImageResource) == name
				: view.Id != View.NoId && ResourceTable.Current.NameOf(view.Id) == name)
				return view;
			foreach (var child in VisibleChildren(view)) {
				var found = Find(child, name, byText);
				if (found != null)
					return found;
			}
			return null;
		}

		View Require(string idName) => Find(idName) ?? throw new ArgumentException($"No view #{idName} on the screen.");

		/// <summary>Taps a view: the touch goes through its window as a finger's would.</summary>
		public void Tap(string idName) => Tap(Require(idName));

		public void Tap(View view)
		{
			var window = Windows.FirstOrDefault(w => w.DecorView == view.RootView) ?? throw new ArgumentException("The view is not on the screen.");
			if (window.Touch(view, MotionEventActions.Down))
				window.Touch(view, MotionEventActions.Up);
			RunUntilIdle();
		}

		/// <summary>Types into a text field: it takes the focus and its text becomes the given text.</summary>
		public void Type(string idName, string text)
		{
			if (Require(idName) is not TextView field)
				throw new ArgumentException($"#{idName} is not a text field.");
			field.RequestFocus();
			field.Text = text;
			RunUntilIdle();
		}

		/// <summary>Taps item <paramref name="index"/> (from 0) of a list.</summary>
		public void Item(string idName, int index)
		{
			var list = Require(idName);
			var items = VisibleChildren(list).ToList();
			if (index < 0 || index >= items.Count)
				throw new ArgumentException($"#{idName} has {items.Count} items.");
			Tap(items[index]);
		}

		/// <summary>The back key: the topmost window gets it.</summary>
		public void Back()
		{
			var window = Windows.FirstOrDefault();
			if (window?.Callback != null) {
				window.Callback.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Back));
				window.Callback.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, Keycode.Back));
			}
			RunUntilIdle();
		}
	}
}
