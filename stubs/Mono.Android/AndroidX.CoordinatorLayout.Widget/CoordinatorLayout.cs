// Stand-in for AndroidX.CoordinatorLayout.Widget.CoordinatorLayout: a frame whose children carry a
// behavior in their layout params (from layout XML: app:layout_behavior, the behavior's Java class).
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.CoordinatorLayout.Widget
{
	[Register("androidx/coordinatorlayout/widget/CoordinatorLayout", DoNotGenerateAcw = true)]
	public class CoordinatorLayout : ViewGroup
	{
		public CoordinatorLayout(Context context) : base(context) { }
		public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected CoordinatorLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

		[Register("androidx/coordinatorlayout/widget/CoordinatorLayout$LayoutParams", DoNotGenerateAcw = true)]
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { if (source is LayoutParams l) Behavior = l.Behavior; }
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
			{
				string jni = attrs?.GetAttributeValue(null, "layout_behavior")?.Replace('.', '/');
				var type = jni == null ? null : typeof(Behavior).Assembly.GetTypes().FirstOrDefault(t =>
					typeof(Behavior).IsAssignableFrom(t) && t.GetCustomAttributes(typeof(RegisterAttribute), false).OfType<RegisterAttribute>().Any(r => r.Name == jni));
				if (type != null)
					Behavior = (Behavior)Activator.CreateInstance(type);
			}
			public Behavior Behavior { get; set; }
			public GravityFlags Gravity { get; set; }
		}

		/// <summary>
		/// No callbacks here, so a behavior never takes part in layout, touch or scrolling as the
		/// library's Behavior does.
		/// </summary>
		[Register("androidx/coordinatorlayout/widget/CoordinatorLayout$Behavior", DoNotGenerateAcw = true)]
		public abstract class Behavior : Java.Lang.Object
		{
		}
	}
}
