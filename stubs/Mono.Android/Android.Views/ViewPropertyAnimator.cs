// Stand-in for Android.Views.ViewPropertyAnimator: an animation that ends at once, setting its end
// values and running its start and end actions on the main looper.
using Android.Runtime;

namespace Android.Views
{
	[Register("android/view/ViewPropertyAnimator", DoNotGenerateAcw = true)]
	public sealed class ViewPropertyAnimator : Java.Lang.Object
	{
		readonly View view;
		readonly List<Action<View>> changes = new();
		Action startAction, endAction;
		Android.Animation.Animator.IAnimatorListener listener;
		bool scheduled;

		internal ViewPropertyAnimator(View view)
		{
			this.view = view;
		}

		ViewPropertyAnimator Change(Action<View> change)
		{
			changes.Add(change);
			Schedule();
			return this;
		}

		void Schedule()
		{
			if (scheduled)
				return;
			scheduled = true;
			view.Post(Run);
		}

		void Run()
		{
			scheduled = false;
			var (start, end, l) = (startAction, endAction, listener);
			startAction = endAction = null;
			var todo = changes.ToList();
			changes.Clear();
			start?.Invoke();
			// The listener gets null here, where Android passes an Animator.
			l?.OnAnimationStart(null);
			foreach (var change in todo)
				change(view);
			l?.OnAnimationEnd(null);
			end?.Invoke();
		}

		public ViewPropertyAnimator Alpha(float value) => Change(v => v.Alpha = value);
		public ViewPropertyAnimator AlphaBy(float value) => Change(v => v.Alpha += value);
		public ViewPropertyAnimator TranslationX(float value) => Change(v => v.TranslationX = value);
		public ViewPropertyAnimator TranslationY(float value) => Change(v => v.TranslationY = value);
		public ViewPropertyAnimator TranslationXBy(float value) => Change(v => v.TranslationX += value);
		public ViewPropertyAnimator TranslationYBy(float value) => Change(v => v.TranslationY += value);
		public ViewPropertyAnimator X(float value) => Change(v => v.SetX(value));
		public ViewPropertyAnimator Y(float value) => Change(v => v.SetY(value));
		public ViewPropertyAnimator ScaleX(float value) => Change(v => v.ScaleX = value);
		public ViewPropertyAnimator ScaleY(float value) => Change(v => v.ScaleY = value);
		public ViewPropertyAnimator Rotation(float value) => Change(v => v.Rotation = value);
		public ViewPropertyAnimator RotationBy(float value) => Change(v => v.Rotation += value);
		/// <summary>
		/// Ignored here, like the three below: Android animates over the duration, but this stub
		/// sets the end values at once.
		/// </summary>
		public ViewPropertyAnimator SetDuration(long duration) => this;
		public ViewPropertyAnimator SetStartDelay(long delay) => this;
		public ViewPropertyAnimator SetInterpolator(Android.Animation.ITimeInterpolator interpolator) => this;
		public ViewPropertyAnimator WithLayer() => this;
		public ViewPropertyAnimator WithStartAction(Action action) { startAction = action; Schedule(); return this; }
		public ViewPropertyAnimator WithEndAction(Action action) { endAction = action; Schedule(); return this; }
		public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable action) => WithEndAction(action.Run);
		public ViewPropertyAnimator SetListener(Android.Animation.Animator.IAnimatorListener l) { listener = l; return this; }
		public ViewPropertyAnimator SetUpdateListener(Android.Animation.ValueAnimator.IAnimatorUpdateListener l) => this;

		public void Start() => Schedule();

		/// <summary>
		/// Unlike Android, no listener hears of the cancel.
		/// </summary>
		public void Cancel()
		{
			changes.Clear();
			startAction = endAction = null;
		}
	}
}
