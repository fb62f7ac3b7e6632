// Stand-in for Android.Views.View: a view with its state (id, tag, visibility, enabled, selected,
// layout params, padding, background), its listeners and its place in the tree. It draws nothing;
// Measure and Layout run the view's own OnMeasure and OnLayout, from its window's layout pass or
// when the app calls them; RequestLayout asks the window for a pass.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	[Register("android/view/View", DoNotGenerateAcw = true)]
	public partial class View : Java.Lang.Object
	{
		public const int NoId = -1;

		Dictionary<int, Java.Lang.Object> keyedTags;
		ViewStates visibility = ViewStates.Visible;
		bool enabled = true;
		ViewTreeObserver viewTreeObserver;

		public View(Context context)
		{
			Context = context;
		}

		public View(Context context, IAttributeSet attrs) : this(context, attrs, 0)
		{
		}

		public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
		{
		}

		public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
		{
			Context = context;
			if (attrs != null)
				LayoutInflater.ApplyViewAttributes(this, attrs);
		}

		protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public Context Context { get; private set; }

		public Android.Content.Res.Resources Resources => Context.Resources;

		public virtual int Id { get; set; } = NoId;

		/// <summary>An id for a view made in code: counts up from 1, below the resources' ids.</summary>
		public static int GenerateViewId() => Interlocked.Increment(ref lastGeneratedId);
		static int lastGeneratedId;

		public virtual Java.Lang.Object Tag { get; set; }

		public Java.Lang.Object GetTag(int key) => keyedTags != null && keyedTags.TryGetValue(key, out var v) ? v : null;

		public void SetTag(int key, Java.Lang.Object tag) => (keyedTags ??= new())[key] = tag;

		public virtual ViewStates Visibility
		{
			get => visibility;
			set {
				bool gone = visibility == ViewStates.Gone;
				visibility = value;
				if (gone != (value == ViewStates.Gone))
					RequestLayout();
			}
		}

		public virtual bool Enabled
		{
			get => enabled;
			set => enabled = value;
		}

		public virtual bool Selected { get; set; }
		public virtual bool Activated { get; set; }
		public virtual bool Pressed { get; set; }
		public virtual bool Clickable { get; set; }
		public virtual bool LongClickable { get; set; }
		public virtual bool Focusable { get; set; }
		public virtual bool FocusableInTouchMode { get; set; }
		public virtual bool HapticFeedbackEnabled { get; set; } = true;
		public virtual bool SoundEffectsEnabled { get; set; } = true;
		public virtual bool ClipToOutline { get; set; }
		public virtual bool HorizontalScrollBarEnabled { get; set; }
		public virtual bool VerticalScrollBarEnabled { get; set; }
		public virtual bool NestedScrollingEnabled { get; set; }
		public virtual bool KeepScreenOn { get; set; }
		public virtual float Alpha { get; set; } = 1f;
		public virtual float Elevation { get; set; }
		public virtual float TranslationX { get; set; }
		public virtual float TranslationY { get; set; }
		public virtual float TranslationZ { get; set; }
		public virtual float ScaleX { get; set; } = 1f;
		public virtual float ScaleY { get; set; } = 1f;
		public virtual float Rotation { get; set; }
		public virtual float RotationX { get; set; }
		public virtual float RotationY { get; set; }
		public virtual float PivotX { get; set; }
		public virtual float PivotY { get; set; }
		public virtual int ScrollX { get; set; }
		public virtual int ScrollY { get; set; }
		public virtual string ContentDescription { get; set; }
		public virtual string TransitionName { get; set; }
		public virtual ViewOutlineProvider OutlineProvider { get; set; }
		public virtual Android.Animation.StateListAnimator StateListAnimator { get; set; }
		public virtual Android.Content.Res.ColorStateList BackgroundTintList { get; set; }
		public virtual Drawable Foreground { get; set; }
		public virtual ImportantForAccessibility ImportantForAccessibility { get; set; }
		public virtual OverScrollMode OverScrollMode { get; set; }
		public virtual LayoutDirection LayoutDirection { get; set; }
		public virtual TextAlignment TextAlignment { get; set; }
		public virtual StatusBarVisibility SystemUiVisibility { get; set; }
		public virtual int MinimumWidth { get; set; }
		public virtual int MinimumHeight { get; set; }
		public void SetMinimumWidth(int minWidth) => MinimumWidth = minWidth;
		public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;
		public virtual bool DefaultFocusHighlightEnabled { get; set; } = true;
		public virtual Android.Views.Animations.Animation Animation { get; set; }

		public virtual ViewGroup.LayoutParams LayoutParameters
		{
			get => layoutParameters;
			set {
				layoutParameters = value;
				RequestLayout();
			}
		}

		ViewGroup.LayoutParams layoutParameters;

		public IViewParent Parent { get; internal set; }

		public View RootView
		{
			get {
				View view = this;
				while (view.Parent is View parent)
					view = parent;
				return view;
			}
		}

		public Android.OS.IBinder WindowToken => IsAttachedToWindow ? RootView.windowToken : null;
		internal Android.OS.IBinder windowToken;

		public bool IsAttachedToWindow => RootView.windowToken != null;

		public bool IsShown
		{
			get {
				for (View view = this; view != null; view = view.Parent as View)
					if (view.Visibility != ViewStates.Visible)
						return false;
				return IsAttachedToWindow;
			}
		}

		public ViewTreeObserver ViewTreeObserver => viewTreeObserver ??= new ViewTreeObserver();

		public IWindowManager WindowManager => null;

		public void SetX(float x) => TranslationX = x - Left;
		public float GetX() => Left + TranslationX;
		public void SetY(float y) => TranslationY = y - Top;
		public float GetY() => Top + TranslationY;

		#region Padding and background

		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public int PaddingStart => PaddingLeft;
		public int PaddingEnd => PaddingRight;

		public virtual void SetPadding(int left, int top, int right, int bottom) => InternalSetPadding(left, top, right, bottom);

		/// <summary>What the constructor uses for the padding of the layout XML, as Android's does: no override runs.</summary>
		internal void InternalSetPadding(int left, int top, int right, int bottom)
		{
			PaddingLeft = left;
			PaddingTop = top;
			PaddingRight = right;
			PaddingBottom = bottom;
		}

		public virtual void SetPaddingRelative(int start, int top, int end, int bottom) => SetPadding(start, top, end, bottom);

		public virtual Drawable Background { get; set; }

		public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

		public virtual void SetBackgroundResource(int resid) => Background = resid == 0 ? null : Context.GetDrawable(resid);

		public void SetBackgroundDrawable(Drawable background) => Background = background;

		public void SetOutlineSpotShadowColor(int color)
		{
		}

		public void SetOutlineAmbientShadowColor(int color)
		{
		}

		#endregion

		#region Geometry, measure and layout

		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Width => Right - Left;
		public int Height => Bottom - Top;
		public int MeasuredWidth { get; private set; }
		public int MeasuredHeight { get; private set; }
		/// <summary>
		/// Unlike Android, which keeps the state bits such as MeasuredStateTooSmall in the value
		/// this returns, this stub drops them and gives only the size; read MeasuredState for the
		/// bits.
		/// </summary>
		public int MeasuredWidthAndState => MeasuredWidth;
		public int MeasuredHeightAndState => MeasuredHeight;
		public const int MeasuredHeightStateShift = 16;
		public const int MeasuredStateMask = unchecked((int)0xff000000);
		public const int MeasuredSizeMask = 0x00ffffff;
		public const int MeasuredStateTooSmall = 0x01000000;
		public int SuggestedMinimumWidth => MinimumWidth;
		public int SuggestedMinimumHeight => MinimumHeight;

		/// <summary>
		/// Android's Measure skips OnMeasure when the specs are unchanged and no layout was
		/// requested, and throws if OnMeasure never calls SetMeasuredDimension; this stub runs
		/// OnMeasure on every call and checks nothing.
		/// </summary>
		public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) =>
			SetMeasuredDimension(GetDefaultSize(SuggestedMinimumWidth, widthMeasureSpec), GetDefaultSize(SuggestedMinimumHeight, heightMeasureSpec));

		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
		{
			MeasuredWidth = measuredWidth & MeasuredSizeMask;
			MeasuredHeight = measuredHeight & MeasuredSizeMask;
			measuredWidthState = measuredWidth & MeasuredStateMask;
			measuredHeightState = measuredHeight & MeasuredStateMask;
		}

		int measuredWidthState, measuredHeightState;

		/// <summary>The width state in the high bits, the height state shifted down beside it.</summary>
		public int MeasuredState => measuredWidthState | ((measuredHeightState >> MeasuredHeightStateShift) & (MeasuredStateMask >> MeasuredHeightStateShift));

		public static int CombineMeasuredStates(int curState, int newState) => curState | newState;

		public static int GetDefaultSize(int size, int measureSpec) =>
			MeasureSpec.GetMode(measureSpec) == MeasureSpecMode.Unspecified ? size : MeasureSpec.GetSize(measureSpec);

		public static int ResolveSize(int size, int measureSpec) => ResolveSizeAndState(size, measureSpec, 0) & MeasuredSizeMask;

		public static int ResolveSizeAndState(int size, int measureSpec, int childMeasuredState) => (MeasureSpec.GetMode(measureSpec) switch {
			MeasureSpecMode.AtMost => size > MeasureSpec.GetSize(measureSpec) ? MeasureSpec.GetSize(measureSpec) | MeasuredStateTooSmall : size,
			MeasureSpecMode.Exactly => MeasureSpec.GetSize(measureSpec),
			_ => size,
		}) | (childMeasuredState & MeasuredStateMask);

		public void Layout(int l, int t, int r, int b)
		{
			bool changed = l != Left || t != Top || r != Right || b != Bottom;
			int oldW = Width, oldH = Height;
			Left = l; Top = t; Right = r; Bottom = b;
			if (changed && (oldW != Width || oldH != Height))
				OnSizeChanged(Width, Height, oldW, oldH);
			OnLayout(changed, l, t, r, b);
		}

		protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
		}

		protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
		{
		}

		public virtual void RequestLayout() => Parent?.RequestLayout();

		/// <summary>
		/// Android marks the view so that its next measure and layout run again; this stub does
		/// nothing here, and its Measure always reruns OnMeasure anyway.
		/// </summary>
		public void ForceLayout()
		{
		}


		public void Invalidate()
		{
		}

		public bool WillNotDraw() => willNotDraw;

		public void SetWillNotDraw(bool willNotDraw) => this.willNotDraw = willNotDraw;

		bool willNotDraw;

		public void PostInvalidate()
		{
		}

		public void PostInvalidateOnAnimation()
		{
		}

		public void RefreshDrawableState()
		{
		}

		/// <summary>
		/// Android's Draw also paints the background, the children through DispatchDraw, the
		/// foreground and the scrollbars; this stub calls only OnDraw.
		/// </summary>
		public virtual void Draw(Canvas canvas) => OnDraw(canvas);

		protected virtual void OnDraw(Canvas canvas)
		{
		}

		protected virtual void DispatchDraw(Canvas canvas)
		{
		}

		/// <summary>
		/// Unlike Android, this sums each view's Left and TranslationX (and Top and TranslationY)
		/// up the tree but ignores the parents' scroll offsets and the window's place on the
		/// screen.
		/// </summary>
		public void GetLocationOnScreen(int[] location)
		{
			location[0] = (int)GetX();
			location[1] = (int)GetY();
			for (var parent = Parent as View; parent != null; parent = parent.Parent as View) {
				location[0] += (int)parent.GetX();
				location[1] += (int)parent.GetY();
			}
		}

		public void GetLocationInWindow(int[] location) => GetLocationOnScreen(location);

		/// <summary>
		/// Android clips the rectangle to every parent and returns false when nothing is left to
		/// see; this stub clips nothing and returns IsShown.
		/// </summary>
		public bool GetGlobalVisibleRect(Rect r)
		{
			int[] location = new int[2];
			GetLocationOnScreen(location);
			r.Set(location[0], location[1], location[0] + Width, location[1] + Height);
			return IsShown;
		}

		public void GetHitRect(Rect outRect) => outRect.Set(Left, Top, Right, Bottom);

		public void GetDrawingRect(Rect outRect) => outRect.Set(ScrollX, ScrollY, ScrollX + Width, ScrollY + Height);

		/// <summary>
		/// Android leaves out the areas that system bars and window decor cover; this stub gives
		/// the whole display from its display metrics.
		/// </summary>
		public void GetWindowVisibleDisplayFrame(Rect outRect) => outRect.Set(0, 0, Context.Resources.DisplayMetrics.WidthPixels, Context.Resources.DisplayMetrics.HeightPixels);

		public virtual void ScrollTo(int x, int y)
		{
			ScrollX = x;
			ScrollY = y;
		}

		public void ScrollBy(int x, int y) => ScrollTo(ScrollX + x, ScrollY + y);

		/// <summary>
		/// Android answers from the view's scroll range and offset; this stub always says no, so
		/// does its horizontal twin below.
		/// </summary>
		public virtual bool CanScrollVertically(int direction) => false;

		public virtual void ComputeScroll()
		{
		}

		public virtual bool CanScrollHorizontally(int direction) => false;

		#endregion

		#region Attachment

		internal virtual void DispatchAttachedToWindow(Android.OS.IBinder token)
		{
			windowToken = token;
			OnAttachedToWindow();
			foreach (var listener in attachListeners.ToList())
				listener.OnViewAttachedToWindow(this);
			ViewAttachedToWindow?.Invoke(this, new ViewAttachedToWindowEventArgs());
		}

		internal virtual void DispatchDetachedFromWindow()
		{
			OnDetachedFromWindow();
			foreach (var listener in attachListeners.ToList())
				listener.OnViewDetachedFromWindow(this);
			ViewDetachedFromWindow?.Invoke(this, new ViewDetachedFromWindowEventArgs());
			windowToken = null;
		}

		readonly List<IOnAttachStateChangeListener> attachListeners = new();

		public void AddOnAttachStateChangeListener(IOnAttachStateChangeListener listener) => attachListeners.Add(listener);

		public void RemoveOnAttachStateChangeListener(IOnAttachStateChangeListener listener) => attachListeners.Remove(listener);

		protected virtual void OnAttachedToWindow()
		{
		}

		protected virtual void OnDetachedFromWindow()
		{
		}

		protected virtual void OnFinishInflate()
		{
		}

		internal void FinishInflate() => OnFinishInflate();

		#endregion

		#region Focus

		public bool IsFocused { get; private set; }

		public virtual bool HasFocus => IsFocused;

		/// <summary>
		/// Android also refuses focus to a view that is not visible or whose ancestor blocks focus
		/// for its descendants; this stub checks neither, only the focusable flags, with an
		/// EditText always allowed.
		/// </summary>
		public bool RequestFocus()
		{
			if (!Focusable && !FocusableInTouchMode && this is not Android.Widget.EditText)
				return false;
			if (IsFocused)
				return true;
			(RootView as IFocusOwner)?.FocusedView?.ClearFocus();
			IsFocused = true;
			if (RootView is IFocusOwner owner)
				owner.FocusedView = this;
			OnFocusChanged(true, FocusSearchDirection.Down, null);
			return true;
		}

		public virtual void ClearFocus()
		{
			if (!IsFocused)
				return;
			IsFocused = false;
			if (RootView is IFocusOwner owner && owner.FocusedView == this)
				owner.FocusedView = null;
			OnFocusChanged(false, FocusSearchDirection.Down, null);
		}

		protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
		{
			focusChangeListener?.OnFocusChange(this, gainFocus);
			FocusChange?.Invoke(this, new FocusChangeEventArgs(gainFocus));
		}

		#endregion

		#region Find

		public View FindViewById(int id) => FindViewTraversal(id);

		/// <summary>
		/// Android hands the view found back as a peer of the type asked for, whatever its class: a
		/// custom view that bears the id of a view in its own layout finds itself. Here, where the view
		/// found is not a T, the first view of that id within it that is a T stands for it.
		/// </summary>
		public T FindViewById<T>(int id) where T : View => FindViewTraversal(id) switch {
			T view => view,
			ViewGroup group => group.Children.Select(child => child.FindViewById<T>(id)).FirstOrDefault(view => view != null) ?? (T)(View)group,
			var other => (T)other,
		};

		internal virtual View FindViewTraversal(int id) => id == Id && id != NoId ? this : null;

		public View FindViewWithTag(Java.Lang.Object tag) => FindViewWithTagTraversal(tag);

		internal virtual View FindViewWithTagTraversal(Java.Lang.Object tag) => Equals(Tag, tag) ? this : null;

		public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);

		#endregion

		#region Posting

		/// <summary>
		/// Android holds work posted to a detached view until the view is attached; this stub
		/// queues it on the main looper at once, tagged with this view for RemoveCallbacks.
		/// </summary>
		public bool Post(Action action)
		{
			Android.OS.Looper.MainLooper.Enqueue(action, 0, this);
			return true;
		}

		public bool Post(Java.Lang.IRunnable action) => Post(action.Run);

		public bool PostDelayed(Action action, long delayMillis)
		{
			Android.OS.Looper.MainLooper.Enqueue(action, delayMillis, this);
			return true;
		}

		public bool PostDelayed(Java.Lang.IRunnable action, long delayMillis)
		{
			Android.OS.Looper.MainLooper.Enqueue(action.Run, delayMillis, (this, action));
			return true;
		}

		public void PostOnAnimation(Action action) => Post(action);

		public bool RemoveCallbacks(Action action)
		{
			Android.OS.Looper.MainLooper.Remove((w, t) => w == action && t == this);
			return true;
		}

		public bool RemoveCallbacks(Java.Lang.IRunnable action)
		{
			Android.OS.Looper.MainLooper.Remove((w, t) => t is ValueTuple<View, Java.Lang.IRunnable> p && p.Item1 == this && p.Item2 == action);
			return true;
		}

		#endregion

		#region Animation

		ViewPropertyAnimator animator;

		public ViewPropertyAnimator Animate() => animator ??= new ViewPropertyAnimator(this);

		public void StartAnimation(Android.Views.Animations.Animation animation)
		{
			Animation = animation;
			animation.RunOn(this);
		}

		public void ClearAnimation()
		{
			Animation?.Cancel();
			Animation = null;
		}

		#endregion

		public virtual void OnWindowFocusChanged(bool hasWindowFocus)
		{
		}

		public bool PerformHapticFeedback(FeedbackConstants feedbackConstant) => true;

		public override string ToString() => $"{GetType().Name}{(Id != NoId ? "#" + (Android.Content.Res.ResourceTable.Current.NameOf(Id) ?? Id.ToString()) : "")}";
	}

	/// <summary>The root of a window: it knows which view has the focus.</summary>
	interface IFocusOwner
	{
		View FocusedView { get; set; }
	}

	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}
}
