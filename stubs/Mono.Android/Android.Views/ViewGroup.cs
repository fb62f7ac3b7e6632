// Stand-in for Android.Views.ViewGroup: a view holding child views in order, with their layout
// params; adding a child to an attached group attaches it to the window. A group that lays out
// nothing of its own (the stand-in's toolbar, pager, lists) holds its children as a frame does.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	[Register("android/view/ViewParent", DoNotGenerateAcw = true)]
	public interface IViewParent : IJavaObject
	{
		IViewParent Parent { get; }
		void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
		void RequestLayout();
	}

	[Register("android/view/ViewManager", DoNotGenerateAcw = true)]
	public interface IViewManager : IJavaObject
	{
		void AddView(View view, ViewGroup.LayoutParams @params);
		void RemoveView(View view);
	}

	[Register("android/view/ViewGroup", DoNotGenerateAcw = true)]
	public abstract partial class ViewGroup : View, IViewParent, IViewManager
	{
		readonly List<View> children = new();

		protected ViewGroup(Context context) : base(context)
		{
		}

		protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
		}

		protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		IViewParent IViewParent.Parent => Parent;

		public int ChildCount => children.Count;

		public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

		public int IndexOfChild(View child) => children.IndexOf(child);

		internal IReadOnlyList<View> Children => children;

		public virtual bool ClipChildren { get; set; } = true;
		public virtual bool ClipToPadding { get; set; } = true;
		public void SetClipChildren(bool clipChildren) => ClipChildren = clipChildren;
		public void SetClipToPadding(bool clipToPadding) => ClipToPadding = clipToPadding;
		public virtual DescendantFocusability DescendantFocusability { get; set; }
		public virtual Android.Animation.LayoutTransition LayoutTransition { get; set; }
		public virtual bool MotionEventSplittingEnabled { get; set; }

		public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;
		public event EventHandler<ChildViewRemovedEventArgs> ChildViewRemoved;

		public virtual void AddView(View child) => AddView(child, -1);

		public virtual void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());

		public virtual void AddView(View child, int width, int height)
		{
			var p = GenerateDefaultLayoutParams();
			p.Width = width;
			p.Height = height;
			AddView(child, -1, p);
		}

		public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

		public virtual void AddView(View child, int index, LayoutParams @params)
		{
			if (child.Parent != null)
				throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.LayoutParameters = @params != null && !CheckLayoutParams(@params) ? GenerateLayoutParams(@params) : @params;
			// An index past the end appends here, while Android throws IndexOutOfBoundsException.
			if (index < 0 || index > children.Count)
				children.Add(child);
			else
				children.Insert(index, child);
			child.Parent = this;
			if (windowToken != null)
				child.DispatchAttachedToWindow(windowToken);
			RequestLayout();
			OnViewAdded(child);
			ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(this, child));
		}

		protected bool AddViewInLayout(View child, int index, LayoutParams @params)
		{
			// This goes through AddView and so requests a layout; Android's in-layout add skips
			// that request.
			AddView(child, index, @params);
			return true;
		}

		public virtual void RemoveView(View view)
		{
			int index = children.IndexOf(view);
			if (index >= 0)
				RemoveViewAt(index);
		}

		public void RemoveViewInLayout(View view) => RemoveView(view);

		public virtual void RemoveViewAt(int index)
		{
			var child = children[index];
			if (child.IsFocused || child.HasFocus)
				child.ClearFocus();
			children.RemoveAt(index);
			if (windowToken != null)
				child.DispatchDetachedFromWindow();
			child.Parent = null;
			RequestLayout();
			OnViewRemoved(child);
			ChildViewRemoved?.Invoke(this, new ChildViewRemovedEventArgs(this, child));
		}

		public virtual void RemoveViews(int start, int count)
		{
			for (int i = start + count - 1; i >= start; i--)
				RemoveViewAt(i);
		}

		public virtual void RemoveAllViews()
		{
			for (int i = children.Count - 1; i >= 0; i--)
				RemoveViewAt(i);
		}

		public void RemoveAllViewsInLayout() => RemoveAllViews();

		/// <summary>
		/// Android's detach skips the detached-from-window callbacks. This stub fully removes each
		/// child, detaching it from the window and raising ChildViewRemoved.
		/// </summary>
		public void DetachAllViewsFromParent() => RemoveAllViews();

		public virtual void OnViewAdded(View child)
		{
		}

		public virtual void OnViewRemoved(View child)
		{
		}

		public void BringChildToFront(View child)
		{
			// Only reorders the children, with no layout requested, unlike Android.
			if (children.Remove(child))
				children.Add(child);
		}

		public override bool HasFocus => IsFocused || children.Any(c => c.HasFocus);

		public override void ClearFocus()
		{
			base.ClearFocus();
			foreach (var child in children.ToList())
				if (child.HasFocus)
					child.ClearFocus();
		}

		public View FocusedChild => children.FirstOrDefault(c => c.HasFocus);

		protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

		protected virtual LayoutParams GenerateLayoutParams(LayoutParams p) => p;

		/// <summary>
		/// Android's ViewGroup gives plain LayoutParams here, which hold no margins; this stub
		/// gives MarginLayoutParams.
		/// </summary>
		public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => LayoutInflater.ReadLayoutParams(new MarginLayoutParams(0, 0), attrs);

		protected virtual bool CheckLayoutParams(LayoutParams p) => p != null;

		internal override void DispatchAttachedToWindow(Android.OS.IBinder token)
		{
			base.DispatchAttachedToWindow(token);
			foreach (var child in children.ToList())
				child.DispatchAttachedToWindow(token);
		}

		internal override void DispatchDetachedFromWindow()
		{
			foreach (var child in children.ToList())
				child.DispatchDetachedFromWindow();
			base.DispatchDetachedFromWindow();
		}

		internal override View FindViewTraversal(int id)
		{
			if (id == Id && id != NoId)
				return this;
			foreach (var child in children) {
				var found = child.FindViewTraversal(id);
				if (found != null)
					return found;
			}
			return null;
		}

		internal override View FindViewWithTagTraversal(Java.Lang.Object tag)
		{
			if (Equals(Tag, tag))
				return this;
			foreach (var child in children) {
				var found = child.FindViewWithTagTraversal(tag);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Does nothing here: no flag is kept and the request is not passed up to the parent, as
		/// Android does.
		/// </summary>
		public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
		{
		}

		public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

		/// <summary>
		/// Android's ViewGroup returns true by default; this stub returns false.
		/// </summary>
		public virtual bool ShouldDelayChildPressedState() => false;

		protected void MeasureChildren(int widthMeasureSpec, int heightMeasureSpec)
		{
			foreach (var child in children)
				if (child.Visibility != ViewStates.Gone)
					MeasureChild(child, widthMeasureSpec, heightMeasureSpec);
		}

		protected virtual void MeasureChild(View child, int parentWidthMeasureSpec, int parentHeightMeasureSpec)
		{
			var lp = child.LayoutParameters;
			child.Measure(GetChildMeasureSpec(parentWidthMeasureSpec, PaddingLeft + PaddingRight, lp?.Width ?? LayoutParams.WrapContent),
				GetChildMeasureSpec(parentHeightMeasureSpec, PaddingTop + PaddingBottom, lp?.Height ?? LayoutParams.WrapContent));
		}

		protected virtual void MeasureChildWithMargins(View child, int parentWidthMeasureSpec, int widthUsed, int parentHeightMeasureSpec, int heightUsed)
		{
			var lp = child.LayoutParameters as MarginLayoutParams;
			child.Measure(GetChildMeasureSpec(parentWidthMeasureSpec, PaddingLeft + PaddingRight + (lp?.LeftMargin ?? 0) + (lp?.RightMargin ?? 0) + widthUsed, child.LayoutParameters?.Width ?? LayoutParams.WrapContent),
				GetChildMeasureSpec(parentHeightMeasureSpec, PaddingTop + PaddingBottom + (lp?.TopMargin ?? 0) + (lp?.BottomMargin ?? 0) + heightUsed, child.LayoutParameters?.Height ?? LayoutParams.WrapContent));
		}

		/// <summary>As a frame: each child in the padding and its margins, the group as large as its largest child.</summary>
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int width = 0, height = 0;
			foreach (var child in children.Where(c => c.Visibility != ViewStates.Gone)) {
				MeasureChildWithMargins(child, widthMeasureSpec, 0, heightMeasureSpec, 0);
				var (w, h) = MeasuredWithMargins(child);
				width = Math.Max(width, w);
				height = Math.Max(height, h);
			}
			SetMeasuredDimension(ResolveSize(Math.Max(width + PaddingLeft + PaddingRight, SuggestedMinimumWidth), widthMeasureSpec),
				ResolveSize(Math.Max(height + PaddingTop + PaddingBottom, SuggestedMinimumHeight), heightMeasureSpec));
		}

		internal static (int width, int height) MeasuredWithMargins(View child)
		{
			var lp = child.LayoutParameters as MarginLayoutParams;
			return (child.MeasuredWidth + (lp?.LeftMargin ?? 0) + (lp?.RightMargin ?? 0), child.MeasuredHeight + (lp?.TopMargin ?? 0) + (lp?.BottomMargin ?? 0));
		}

		/// <summary>As a frame: each child at the top left, or where a frame's layout_gravity puts it.</summary>
		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			foreach (var child in children.Where(c => c.Visibility != ViewStates.Gone)) {
				var lp = child.LayoutParameters as MarginLayoutParams;
				int gravity = child.LayoutParameters is Android.Widget.FrameLayout.LayoutParams f && (int)f.Gravity != -1 ? (int)f.Gravity : 0;
				int x = (gravity & 7) switch {
					1 => PaddingLeft + (right - left - PaddingLeft - PaddingRight - child.MeasuredWidth) / 2 + (lp?.LeftMargin ?? 0) - (lp?.RightMargin ?? 0),
					5 => right - left - PaddingRight - child.MeasuredWidth - (lp?.RightMargin ?? 0),
					_ => PaddingLeft + (lp?.LeftMargin ?? 0),
				};
				int y = (gravity & 0x70) switch {
					0x10 => PaddingTop + (bottom - top - PaddingTop - PaddingBottom - child.MeasuredHeight) / 2 + (lp?.TopMargin ?? 0) - (lp?.BottomMargin ?? 0),
					0x50 => bottom - top - PaddingBottom - child.MeasuredHeight - (lp?.BottomMargin ?? 0),
					_ => PaddingTop + (lp?.TopMargin ?? 0),
				};
				child.Layout(x, y, x + child.MeasuredWidth, y + child.MeasuredHeight);
			}
		}

		public static int GetChildMeasureSpec(int spec, int padding, int childDimension)
		{
			int size = Math.Max(0, MeasureSpec.GetSize(spec) - padding);
			var mode = MeasureSpec.GetMode(spec);
			if (childDimension >= 0)
				return MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly);
			if (childDimension == LayoutParams.MatchParent)
				return MeasureSpec.MakeMeasureSpec(size, mode == MeasureSpecMode.Unspecified ? MeasureSpecMode.Unspecified : mode);
			return MeasureSpec.MakeMeasureSpec(size, mode == MeasureSpecMode.Unspecified ? MeasureSpecMode.Unspecified : MeasureSpecMode.AtMost);
		}

		public class ChildViewAddedEventArgs : EventArgs
		{
			public ChildViewAddedEventArgs(View parent, View child) { Parent = parent; Child = child; }
			public View Parent { get; }
			public View Child { get; }
		}

		public class ChildViewRemovedEventArgs : EventArgs
		{
			public ChildViewRemovedEventArgs(View parent, View child) { Parent = parent; Child = child; }
			public View Parent { get; }
			public View Child { get; }
		}
	}

	public enum DescendantFocusability
	{
		BeforeDescendants = 0x20000,
		AfterDescendants = 0x40000,
		BlockDescendants = 0x60000,
	}
}
