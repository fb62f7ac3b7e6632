// Stand-in for Android.Widget.ViewAnimator, ViewSwitcher and TextSwitcher: one child shown at a
// time.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	[Register("android/widget/ViewAnimator", DoNotGenerateAcw = true)]
	public class ViewAnimator : FrameLayout
	{
		int displayed;

		public ViewAnimator(Context context) : base(context) { }
		public ViewAnimator(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ViewAnimator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int DisplayedChild
		{
			get => displayed;
			set {
				// Wraps by modulo: with three children, 5 gives 2 and -4 gives 2; Android sends
				// any index past the end to 0 and any negative one to the last child.
				displayed = ChildCount == 0 ? 0 : (value % ChildCount + ChildCount) % ChildCount;
				for (int i = 0; i < ChildCount; i++)
					GetChildAt(i).Visibility = i == displayed ? ViewStates.Visible : ViewStates.Gone;
			}
		}

		public View CurrentView => GetChildAt(displayed);

		public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
		{
			base.AddView(child, index, @params);
			child.Visibility = ChildCount == 1 ? ViewStates.Visible : ViewStates.Gone;
		}

		/// <summary>
		/// Switches at once with no in or out animation played, unlike Android, which animates the
		/// change when animations are set.
		/// </summary>
		public void ShowNext() => DisplayedChild = displayed + 1;
		public void ShowPrevious() => DisplayedChild = displayed - 1;
		public Android.Views.Animations.Animation InAnimation { get; set; }
		public Android.Views.Animations.Animation OutAnimation { get; set; }
		public void SetInAnimation(Context context, int resourceID) => InAnimation = Android.Views.Animations.AnimationUtils.LoadAnimation(context, resourceID);
		public void SetOutAnimation(Context context, int resourceID) => OutAnimation = Android.Views.Animations.AnimationUtils.LoadAnimation(context, resourceID);
	}

	[Register("android/widget/ViewSwitcher", DoNotGenerateAcw = true)]
	public class ViewSwitcher : ViewAnimator
	{
		IViewFactory factory;

		public ViewSwitcher(Context context) : base(context) { }
		public ViewSwitcher(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected ViewSwitcher(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public View NextView => GetChildAt(DisplayedChild == 0 ? 1 : 0);

		public void SetFactory(IViewFactory factory)
		{
			this.factory = factory;
			AddView(factory.MakeView());
			AddView(factory.MakeView());
		}

		public void Reset() => DisplayedChild = 0;

		public interface IViewFactory : IJavaObject
		{
			View MakeView();
		}
	}

	[Register("android/widget/TextSwitcher", DoNotGenerateAcw = true)]
	public class TextSwitcher : ViewSwitcher
	{
		public TextSwitcher(Context context) : base(context) { }
		public TextSwitcher(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected TextSwitcher(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public void SetText(Java.Lang.ICharSequence text)
		{
			((TextView)NextView).TextFormatted = text;
			ShowNext();
		}

		public void SetCurrentText(Java.Lang.ICharSequence text) => ((TextView)CurrentView).TextFormatted = text;

		public void SetText(string text) => SetText(new Java.Lang.String(text));

		public void SetCurrentText(string text) => SetCurrentText(new Java.Lang.String(text));
	}
}
