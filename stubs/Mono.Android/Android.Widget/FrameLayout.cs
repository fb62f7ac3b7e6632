// Stand-in for Android.Widget.FrameLayout, LinearLayout and RelativeLayout: view groups with their
// own layout params. A linear layout puts its children one after another (weights not read); the
// frame and, plainly, the relative layout lay them out as a frame (ViewGroup's).
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	[Register("android/widget/FrameLayout", DoNotGenerateAcw = true)]
	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
		protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public virtual GravityFlags ForegroundGravity { get; set; }
		public bool MeasureAllChildren { get; set; }

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

		[Register("android/widget/FrameLayout$LayoutParams", DoNotGenerateAcw = true)]
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { if (source is LayoutParams f) Gravity = f.Gravity; }
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { Gravity = LayoutInflater.ReadGravity(attrs, "layout_gravity"); }
			public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
		}
	}

	[Register("android/widget/LinearLayout", DoNotGenerateAcw = true)]
	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			if (attrs?.GetAttributeValue(LayoutInflater.AndroidUri, "orientation") == "vertical")
				Orientation = Orientation.Vertical;
			Gravity = LayoutInflater.ReadGravity(attrs, "gravity");
		}
		protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public virtual Orientation Orientation { get; set; } = Orientation.Horizontal;
		public virtual GravityFlags Gravity { get; set; }
		public virtual float WeightSum { get; set; }
		public bool BaselineAligned { get; set; }
		public ShowDividers ShowDividers { get; set; }
		public Android.Graphics.Drawables.Drawable DividerDrawable { get; set; }
		public int DividerPadding { get; set; }

		public void SetGravity(GravityFlags gravity) => Gravity = gravity;

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			bool vertical = Orientation == Orientation.Vertical;
			int along = 0, across = 0;
			foreach (var child in Children.Where(c => c.Visibility != ViewStates.Gone)) {
				MeasureChildWithMargins(child, widthMeasureSpec, vertical ? 0 : along, heightMeasureSpec, vertical ? along : 0);
				var (w, h) = MeasuredWithMargins(child);
				along += vertical ? h : w;
				across = Math.Max(across, vertical ? w : h);
			}
			SetMeasuredDimension(ResolveSize(Math.Max((vertical ? across : along) + PaddingLeft + PaddingRight, SuggestedMinimumWidth), widthMeasureSpec),
				ResolveSize(Math.Max((vertical ? along : across) + PaddingTop + PaddingBottom, SuggestedMinimumHeight), heightMeasureSpec));
		}

		/// <summary>
		/// Each child goes at the running offset plus its left and top margins. Neither this
		/// layout's Gravity nor a child's layout_gravity moves it, unlike Android, which applies
		/// both.
		/// </summary>
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			int x = PaddingLeft, y = PaddingTop;
			foreach (var child in Children.Where(c => c.Visibility != ViewStates.Gone)) {
				var lp = child.LayoutParameters as MarginLayoutParams;
				child.Layout(x + (lp?.LeftMargin ?? 0), y + (lp?.TopMargin ?? 0), x + (lp?.LeftMargin ?? 0) + child.MeasuredWidth, y + (lp?.TopMargin ?? 0) + child.MeasuredHeight);
				var (w, h) = MeasuredWithMargins(child);
				if (Orientation == Orientation.Vertical)
					y += h;
				else
					x += w;
			}
		}

		/// <summary>
		/// Both setters OR the whole argument onto the kept bits of the other axis, unlike Android,
		/// which first masks the argument to its own axis.
		/// </summary>
		public void SetHorizontalGravity(GravityFlags gravity) => Gravity = (Gravity & GravityFlags.FillVertical) | gravity;
		public void SetVerticalGravity(GravityFlags gravity) => Gravity = (Gravity & GravityFlags.FillHorizontal) | gravity;

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() =>
			Orientation == Orientation.Horizontal ? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

		[Register("android/widget/LinearLayout$LayoutParams", DoNotGenerateAcw = true)]
		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source)
			{
				if (source is LayoutParams l) {
					Weight = l.Weight;
					Gravity = l.Gravity;
				}
			}
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
			{
				Gravity = LayoutInflater.ReadGravity(attrs, "layout_gravity");
				if (float.TryParse(attrs?.GetAttributeValue(LayoutInflater.AndroidUri, "layout_weight"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float weight))
					Weight = weight;
			}
			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
		}
	}

	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1,
	}

	[Flags]
	public enum ShowDividers
	{
		None = 0,
		Beginning = 1,
		Middle = 2,
		End = 4,
	}

	[Register("android/widget/RelativeLayout", DoNotGenerateAcw = true)]
	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
		protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public GravityFlags Gravity { get; set; }
		public void SetGravity(GravityFlags gravity) => Gravity = gravity;

		protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
		public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
		protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
		protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;

		[Register("android/widget/RelativeLayout$LayoutParams", DoNotGenerateAcw = true)]
		public new class LayoutParams : MarginLayoutParams
		{
			readonly Dictionary<LayoutRules, int> rules = new();
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
			/// <summary>
			/// Rules such as layout_below or layout_alignParentTop in XML are not read in this
			/// stub, unlike Android, which turns them into rules here.
			/// </summary>
			public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
			public void AddRule(LayoutRules verb) => rules[verb] = -1;
			public void AddRule(LayoutRules verb, int subject) => rules[verb] = subject;
			public void RemoveRule(LayoutRules verb) => rules.Remove(verb);
			/// <summary>
			/// Only the subjects of added rules come back, in dictionary order, so the array is not
			/// indexed by LayoutRules. Android's array has one slot per verb, with 0 for unset
			/// ones.
			/// </summary>
			public int[] GetRules() => rules.Keys.Select(k => rules[k]).ToArray();
		}
	}

	public enum LayoutRules
	{
		LeftOf = 0,
		RightOf = 1,
		Above = 2,
		Below = 3,
		AlignBaseline = 4,
		AlignLeft = 5,
		AlignTop = 6,
		AlignRight = 7,
		AlignBottom = 8,
		AlignParentLeft = 9,
		AlignParentTop = 10,
		AlignParentRight = 11,
		AlignParentBottom = 12,
		CenterInParent = 13,
		CenterHorizontal = 14,
		CenterVertical = 15,
		StartOf = 16,
		EndOf = 17,
		AlignStart = 18,
		AlignEnd = 19,
		AlignParentStart = 20,
		AlignParentEnd = 21,
	}
}
