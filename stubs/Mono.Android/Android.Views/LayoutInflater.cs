// Stand-in for Android.Views.LayoutInflater: builds views from the layout XML in the app's
// resources at run time. Framework widgets go by their simple name (TextView), library and app
// views by their full name: the Java name a C# class registers (androidx.recyclerview.widget.
// RecyclerView) or the C# class name (phonebook.droid.CustomLinearLayout, a nested one as
// Outer$Inner), made through their (Context, IAttributeSet) constructor.
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	[Register("android/view/LayoutInflater", DoNotGenerateAcw = true)]
	public class LayoutInflater : Java.Lang.Object
	{
		internal const string AndroidUri = "http://schemas.android.com/apk/res/android";
		internal static readonly XNamespace AndroidNs = AndroidUri;
		static readonly Dictionary<string, Type> viewTypes = new();

		protected LayoutInflater(Context context)
		{
			Context = context;
		}

		public Context Context { get; }

		public static LayoutInflater From(Context context) => new LayoutInflater(context);

		public LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(newContext);

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var element = XDocument.Load(ResourceTable.Current.FilePath(resource, "layout")).Root;
			if (element.Name.LocalName == "merge") {
				if (root == null || !attachToRoot)
					throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				InflateChildren(element, root);
				return root;
			}
			var view = CreateViewFromElement(element, root);
			var attrs = new XmlAttributeSet(element);
			if (root != null)
				view.LayoutParameters = root.GenerateLayoutParams(attrs);
			if (view is ViewGroup group)
				InflateChildren(element, group);
			view.FinishInflate();
			if (root != null && attachToRoot) {
				root.AddView(view, view.LayoutParameters);
				return root;
			}
			return view;
		}

		void InflateChildren(XElement parentElement, ViewGroup parent)
		{
			foreach (var element in parentElement.Elements()) {
				string name = element.Name.LocalName;
				// Android gives the parent focus for requestFocus and sets a keyed tag on it for
				// tag; this stub skips both elements.
				if (name == "requestFocus" || name == "tag")
					continue;
				if (name == "include") {
					int layout = ResourceTable.Current.IdOfReference((string)element.Attribute("layout"));
					// Inflating with attachToRoot false means an included layout whose root is
					// merge throws InflateException here, whereas Android adds the merged children
					// to the parent.
					var included = Inflate(layout, parent, false);
					int id = ResourceTable.Current.IdOfReference((string)element.Attribute(AndroidNs + "id"));
					if (id != 0)
						included.Id = id;
					if (element.Attribute(AndroidNs + "layout_width") != null)
						included.LayoutParameters = parent.GenerateLayoutParams(new XmlAttributeSet(element));
					string visibility = (string)element.Attribute(AndroidNs + "visibility");
					if (visibility != null)
						included.Visibility = ParseVisibility(visibility);
					parent.AddView(included, included.LayoutParameters);
					continue;
				}
				var view = CreateViewFromElement(element, parent);
				var attrs = new XmlAttributeSet(element);
				var lp = parent.GenerateLayoutParams(attrs);
				if (view is ViewGroup group)
					InflateChildren(element, group);
				view.FinishInflate();
				parent.AddView(view, lp);
			}
		}

		View CreateViewFromElement(XElement element, ViewGroup parent)
		{
			string name = element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName;
			var type = FindViewType(name) ?? throw new InflateException($"Binary XML: Error inflating class {name}");
			try {
				return (View)Activator.CreateInstance(type, Context, new XmlAttributeSet(element));
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>The C# class of a view named in layout XML (a nested class as Outer$Inner or Outer.Inner).</summary>
		public static Type FindViewType(string name)
		{
			lock (viewTypes) {
				if (viewTypes.TryGetValue(name, out var known))
					return known;
				Type found = null;
				// The app's own assemblies and the libraries it references (loaded or not yet).
				var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToList();
				if (Android.Host.Device.Current?.App is Assembly app) {
					foreach (var reference in app.GetReferencedAssemblies()) {
						try {
							var loaded = Assembly.Load(reference);
							if (!assemblies.Contains(loaded))
								assemblies.Add(loaded);
						} catch (IOException) {
						}
					}
				}
				if (!name.Contains('.')) {
					foreach (var ns in new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." })
						found ??= typeof(View).Assembly.GetType(ns + name);
				} else {
					string jni = name.Replace('.', '/');
					foreach (var assembly in assemblies) {
						Type[] types;
						try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
						found = types.FirstOrDefault(t => typeof(View).IsAssignableFrom(t) &&
							(t.GetCustomAttribute<RegisterAttribute>(false)?.Name == jni || string.Equals(t.FullName.Replace('+', '.'), name.Replace('$', '.'), StringComparison.OrdinalIgnoreCase)));
						if (found != null)
							break;
					}
				}
				viewTypes[name] = found;
				return found;
			}
		}

		static ViewStates ParseVisibility(string value) => value switch {
			"invisible" => ViewStates.Invisible,
			"gone" => ViewStates.Gone,
			_ => ViewStates.Visible,
		};

		/// <summary>A layout attribute's value: a resource's text or the literal text.</summary>
		internal static string ReadString(IAttributeSet attrs, string name)
		{
			string value = attrs?.GetAttributeValue(AndroidUri, name);
			if (value == null)
				return null;
			int id = ResourceTable.Current.IdOfReference(value);
			return id != 0 ? ResourceTable.Current.GetString(id) : value.StartsWith("\\@") ? value.Substring(1) : value;
		}

		internal static int ReadDimension(IAttributeSet attrs, string name, int defValue)
		{
			string value = attrs?.GetAttributeValue(AndroidUri, name);
			if (value == null)
				return defValue;
			if (value == "match_parent" || value == "fill_parent")
				return ViewGroup.LayoutParams.MatchParent;
			if (value == "wrap_content")
				return ViewGroup.LayoutParams.WrapContent;
			int id = ResourceTable.Current.IdOfReference(value);
			var metrics = DisplayMetrics.Device;
			return (int)(id != 0 ? ResourceTable.Current.GetDimension(id, metrics) : ResourceTable.ParseDimension(value, metrics));
		}

		internal static int ReadReference(IAttributeSet attrs, string name) =>
			ResourceTable.Current.IdOfReference(attrs?.GetAttributeValue(AndroidUri, name));

		internal static bool? ReadBool(IAttributeSet attrs, string name) =>
			bool.TryParse(attrs?.GetAttributeValue(AndroidUri, name), out bool v) ? v : null;

		internal static GravityFlags ReadGravity(IAttributeSet attrs, string name)
		{
			string value = attrs?.GetAttributeValue(AndroidUri, name);
			if (value == null)
				return name == "layout_gravity" ? (GravityFlags)(-1) : GravityFlags.NoGravity;
			GravityFlags gravity = 0;
			// Android also accepts fill_vertical, fill_horizontal, clip_vertical and
			// clip_horizontal; here those parts add nothing.
			foreach (var part in value.Split('|'))
				gravity |= part.Trim() switch {
					"center" => GravityFlags.Center, "center_vertical" => GravityFlags.CenterVertical, "center_horizontal" => GravityFlags.CenterHorizontal,
					"top" => GravityFlags.Top, "bottom" => GravityFlags.Bottom, "left" => GravityFlags.Left, "right" => GravityFlags.Right,
					"start" => GravityFlags.Start, "end" => GravityFlags.End, "fill" => GravityFlags.Fill, _ => 0,
				};
			return gravity;
		}

		/// <summary>What every view reads from its element: id, visibility, state, padding, background.</summary>
		internal static void ApplyViewAttributes(View view, IAttributeSet attrs)
		{
			int id = ReadReference(attrs, "id");
			if (id != 0)
				view.Id = id;
			string visibility = attrs.GetAttributeValue(AndroidUri, "visibility");
			if (visibility != null)
				view.Visibility = ParseVisibility(visibility);
			if (ReadBool(attrs, "enabled") is bool enabled)
				view.Enabled = enabled;
			if (ReadBool(attrs, "clickable") is bool clickable)
				view.Clickable = clickable;
			if (ReadBool(attrs, "focusable") is bool focusable)
				view.Focusable = focusable;
			string tag = ReadString(attrs, "tag");
			if (tag != null)
				view.Tag = new Java.Lang.String(tag);
			string description = ReadString(attrs, "contentDescription");
			if (description != null)
				view.ContentDescription = description;
			// Here padding is only the default for the other padding attributes, so per-side ones
			// win; in Android, padding takes precedence over the edge-specific values.
			int padding = ReadDimension(attrs, "padding", 0);
			int horizontal = ReadDimension(attrs, "paddingHorizontal", padding), vertical = ReadDimension(attrs, "paddingVertical", padding);
			view.InternalSetPadding(ReadDimension(attrs, "paddingLeft", ReadDimension(attrs, "paddingStart", horizontal)), ReadDimension(attrs, "paddingTop", vertical),
				ReadDimension(attrs, "paddingRight", ReadDimension(attrs, "paddingEnd", horizontal)), ReadDimension(attrs, "paddingBottom", vertical));
			int background = ReadReference(attrs, "background");
			if (background != 0)
				view.SetBackgroundResource(background);
		}

		internal static ViewGroup.LayoutParams ReadLayoutParams(ViewGroup.LayoutParams lp, IAttributeSet attrs)
		{
			// A missing layout_width or layout_height becomes wrap_content here, while Android
			// throws and asks for the attribute.
			lp.Width = ReadDimension(attrs, "layout_width", ViewGroup.LayoutParams.WrapContent);
			lp.Height = ReadDimension(attrs, "layout_height", ViewGroup.LayoutParams.WrapContent);
			if (lp is ViewGroup.MarginLayoutParams m) {
				// As with padding, layout_margin is only a default here, while in Android it takes
				// precedence over the edge-specific margins.
				int margin = ReadDimension(attrs, "layout_margin", 0);
				int horizontal = ReadDimension(attrs, "layout_marginHorizontal", margin), vertical = ReadDimension(attrs, "layout_marginVertical", margin);
				m.SetMargins(ReadDimension(attrs, "layout_marginLeft", ReadDimension(attrs, "layout_marginStart", horizontal)), ReadDimension(attrs, "layout_marginTop", vertical),
					ReadDimension(attrs, "layout_marginRight", ReadDimension(attrs, "layout_marginEnd", horizontal)), ReadDimension(attrs, "layout_marginBottom", vertical));
			}
			return lp;
		}
	}

	[Register("android/view/InflateException", DoNotGenerateAcw = true)]
	public class InflateException : Java.Lang.RuntimeException
	{
		public InflateException(string message) : base(message) { }
	}
}
