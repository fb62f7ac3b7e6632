// The stand-in host's screen and hands: what a person sees (the top activity, its fragments, its
// windows' view trees) and does (tap, type, the keyboard's action key, tap a list's item, pull a
// list, move a slider, tap a calendar's day, a finger on the sensor, back). Views are named by
// their id (or, lacking one, by their text, image or class).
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
				return "(no activity)\n" + StatusLines();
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
			return sb.Append(StatusLines()).ToString();
		}

		/// <summary>The notifications and what the app last handed to another app, a line each.</summary>
		string StatusLines() => string.Concat(NotificationLines().Append(LastSentLine()).Where(l => l != null).Select(l => l + "\n"));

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
			if (view is Android.Webkit.WebView web && web.Url != null)
				sb.Append(" url \"").Append(web.Url).Append("\" title \"").Append(web.Title).Append('"');
			if (view is SeekBar slider)
				sb.Append(" [").Append(slider.Progress).Append('/').Append(slider.Max).Append(']');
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
		/// shown text view with that text (or, empty, that hint) (a view the app made without an id),
		/// image view showing "@" and that image's name, or view of that class (by its short name, as
		/// the screen shows it). "NAME#N" is the Nth (from 1) of those.
		/// A name is matched as a person reads it (Seen).
		/// </summary>
		public View Find(string idName)
		{
			var nth = System.Text.RegularExpressions.Regex.Match(idName, "^(.+)#([1-9][0-9]*)$");
			var name = nth.Success ? nth.Groups[1].Value : idName;
			var found = new List<View>();
			foreach (var byText in new[] { false, true })
				foreach (var window in Windows)
					Find(window.DecorView, name, byText, found);
			return found.ElementAtOrDefault(nth.Success ? int.Parse(nth.Groups[2].Value) - 1 : 0);
		}

		static void Find(View view, string name, bool byText, List<View> found)
		{
			if (view.Visibility != ViewStates.Visible)
				return;
			if (byText ? view is TextView text && (Seen(text.Text) == name || string.IsNullOrEmpty(text.Text) && Seen(text.Hint) == name)
					|| view is ImageView image && image.ImageResource != 0 && "@" + ResourceTable.Current.NameOf(image.ImageResource) == name
					|| view.GetType().Name == name
				: view.Id != View.NoId && ResourceTable.Current.NameOf(view.Id) == name)
				found.Add(view);
			foreach (var child in VisibleChildren(view))
				Find(child, name, byText, found);
		}

		/// <summary>A text as a person sees it: a no-break space (an icon's gap) is a space.</summary>
		static string Seen(string text) => text?.Replace('\u00A0', ' ');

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

		/// <summary>The keyboard's action key on a text field: the field's editor action, the one it declares (imeOptions), or Done.</summary>
		public void Action(string idName)
		{
			if (Require(idName) is not TextView field)
				throw new ArgumentException($"#{idName} is not a text field.");
			field.OnEditorAction(field.ImeOptions == Android.Views.InputMethods.ImeAction.Unspecified ? Android.Views.InputMethods.ImeAction.Done : field.ImeOptions);
			RunUntilIdle();
		}

		/// <summary>A finger pulls a list down: the pull to refresh layout that holds it (or is it) refreshes.</summary>
		public void Pull(string idName)
		{
			View view = Require(idName);
			while (view is not AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout && view != null)
				view = view.Parent as View;
			if (view is not AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout layout || !layout.Enabled)
				throw new ArgumentException($"#{idName} can't be pulled to refresh.");
			layout.Pull();
			RunUntilIdle();
		}

		/// <summary>A finger moves a slider's thumb to the value.</summary>
		public void Slide(string idName, int value)
		{
			if (Require(idName) is not SeekBar slider)
				throw new ArgumentException($"#{idName} is not a slider.");
			slider.Slide(value);
			RunUntilIdle();
		}

		/// <summary>A tap on a day of a calendar; days outside its limits can't be tapped.</summary>
		public void Day(string idName, DateTime day)
		{
			if (Require(idName) is not CalendarView calendar)
				throw new ArgumentException($"#{idName} is not a calendar.");
			long at = new DateTimeOffset(day.Date, TimeSpan.Zero).ToUnixTimeMilliseconds();
			if (at < calendar.MinDate - 86399999 || at > calendar.MaxDate)
				throw new ArgumentException($"{day:yyyy-MM-dd} is outside the calendar's days.");
			calendar.Pick(day.Year, day.Month - 1, day.Day);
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

		/// <summary>
		/// Drags a list's item by the view held (its handle) to item <paramref name="position"/>
		/// (from 0) of the list: the finger goes down on the view, the list's drag moves the item,
		/// and the finger is lifted there.
		/// </summary>
		public void Drag(string idName, int position)
		{
			var view = Require(idName);
			var window = Windows.FirstOrDefault(w => w.DecorView == view.RootView) ?? throw new ArgumentException("The view is not on the screen.");
			window.Touch(view, MotionEventActions.Down);
			var drag = AndroidX.RecyclerView.Widget.ItemTouchHelper.Dragging ?? throw new ArgumentException($"#{idName} starts no drag.");
			drag.DragTo(position);
			RunUntilIdle();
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
