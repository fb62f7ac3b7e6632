// Stand-in for Android.Views.Animations: a view animation runs at once to its end on the main
// looper (ApplyTransformation is called with 1), then tells its listeners.
using Android.Content;
using Android.Runtime;

namespace Android.Views.Animations
{
	[Register("android/view/animation/Animation", DoNotGenerateAcw = true)]
	public abstract class Animation : Java.Lang.Object
	{
		bool cancelled;

		protected Animation() { }
		protected Animation(Context context, Android.Util.IAttributeSet attrs) { }

		public long Duration { get; set; }
		public long StartOffset { get; set; }
		public bool FillAfter { get; set; }
		public bool FillBefore { get; set; }
		public bool FillEnabled { get; set; }
		public int RepeatCount { get; set; }
		public RepeatMode RepeatMode { get; set; }
		public IInterpolator Interpolator { get; set; }
		public bool HasStarted { get; private set; }
		public bool HasEnded { get; private set; }

		public event EventHandler<AnimationStartEventArgs> AnimationStart;
		public event EventHandler<AnimationEndEventArgs> AnimationEnd;
		public event EventHandler<AnimationRepeatEventArgs> AnimationRepeat;

		IAnimationListener listener;
		public void SetAnimationListener(IAnimationListener listener) => this.listener = listener;

		public virtual void Initialize(int width, int height, int parentWidth, int parentHeight) { }
		protected virtual void ApplyTransformation(float interpolatedTime, Transformation t) { }
		public virtual bool WillChangeBounds() => true;
		public virtual bool WillChangeTransformationMatrix() => true;
		public void Start() { }
		public void StartNow() { }
		public void Reset() { HasStarted = HasEnded = false; cancelled = false; }
		public void Cancel() => cancelled = true;
		public void SetInterpolator(Context context, int resID) { }

		internal void RunOn(View view)
		{
			cancelled = false;
			view.Post(() => {
				if (cancelled)
					return;
				HasStarted = true;
				Initialize(view.Width, view.Height, (view.Parent as View)?.Width ?? 0, (view.Parent as View)?.Height ?? 0);
				listener?.OnAnimationStart(this);
				AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
				// Duration, StartOffset, RepeatCount, FillAfter and Interpolator are all ignored;
				// the end comes in one posted step.
				ApplyTransformation(1f, new Transformation());
				HasEnded = true;
				if (view.Animation == this)
					view.Animation = null;
				listener?.OnAnimationEnd(this);
				AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
			});
		}

		public interface IAnimationListener : IJavaObject
		{
			void OnAnimationEnd(Animation animation);
			void OnAnimationRepeat(Animation animation);
			void OnAnimationStart(Animation animation);
		}

		public class AnimationStartEventArgs : EventArgs
		{
			public AnimationStartEventArgs(Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}

		public class AnimationEndEventArgs : EventArgs
		{
			public AnimationEndEventArgs(Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}

		public class AnimationRepeatEventArgs : EventArgs
		{
			public AnimationRepeatEventArgs(Animation animation) { Animation = animation; }
			public Animation Animation { get; }
		}
	}

	public enum RepeatMode
	{
		Restart = 1,
		Reverse = 2,
	}

	[Register("android/view/animation/Transformation", DoNotGenerateAcw = true)]
	public class Transformation : Java.Lang.Object
	{
		public float Alpha { get; set; } = 1f;
		public Android.Graphics.Matrix Matrix { get; } = new Android.Graphics.Matrix();
	}

	[Register("android/view/animation/AlphaAnimation", DoNotGenerateAcw = true)]
	public class AlphaAnimation : Animation
	{
		/// <summary>
		/// No class here overrides ApplyTransformation, so alpha, translate, scale and rotate
		/// animations change nothing, unlike Android's.
		/// </summary>
		public AlphaAnimation(float fromAlpha, float toAlpha) { FromAlpha = fromAlpha; ToAlpha = toAlpha; }
		public float FromAlpha { get; }
		public float ToAlpha { get; }
	}

	[Register("android/view/animation/TranslateAnimation", DoNotGenerateAcw = true)]
	public class TranslateAnimation : Animation
	{
		public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { }
	}

	[Register("android/view/animation/ScaleAnimation", DoNotGenerateAcw = true)]
	public class ScaleAnimation : Animation
	{
		public ScaleAnimation(float fromX, float toX, float fromY, float toY) { }
		public ScaleAnimation(float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { }
	}

	[Register("android/view/animation/RotateAnimation", DoNotGenerateAcw = true)]
	public class RotateAnimation : Animation
	{
		public RotateAnimation(float fromDegrees, float toDegrees) { }
		public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { }
	}

	[Register("android/view/animation/AnimationSet", DoNotGenerateAcw = true)]
	public class AnimationSet : Animation
	{
		readonly List<Animation> animations = new();
		public AnimationSet(bool shareInterpolator) { }
		/// <summary>
		/// Children are stored but never run, unlike Android's set, which runs them together.
		/// </summary>
		public void AddAnimation(Animation a) => animations.Add(a);
	}

	public enum Dimension
	{
		Absolute = 0,
		RelativeToSelf = 1,
		RelativeToParent = 2,
	}

	/// <summary>An animation loaded from resources: only its length matters here.</summary>
	sealed class LoadedAnimation : Animation
	{
	}

	[Register("android/view/animation/AnimationUtils", DoNotGenerateAcw = true)]
	public static class AnimationUtils
	{
		/// <summary>
		/// The id is ignored; Android inflates the animation from the resource.
		/// </summary>
		public static Animation LoadAnimation(Context context, int id) => new LoadedAnimation();
		public static long CurrentAnimationTimeMillis() => Environment.TickCount64;
	}

	[Register("android/view/animation/Interpolator", DoNotGenerateAcw = true)]
	public interface IInterpolator : Android.Animation.ITimeInterpolator
	{
	}

	public abstract class BaseInterpolator : Java.Lang.Object, IInterpolator
	{
		public abstract float GetInterpolation(float input);
	}

	public class LinearInterpolator : BaseInterpolator
	{
		public override float GetInterpolation(float input) => input;
	}

	public class AccelerateDecelerateInterpolator : BaseInterpolator
	{
		public override float GetInterpolation(float input) => (float)(Math.Cos((input + 1) * Math.PI) / 2.0 + 0.5);
	}

	public class AccelerateInterpolator : BaseInterpolator
	{
		public AccelerateInterpolator() { }
		/// <summary>
		/// The factor is ignored; Android raises input to the power 2 × factor.
		/// </summary>
		public AccelerateInterpolator(float factor) { }
		public override float GetInterpolation(float input) => input * input;
	}

	public class DecelerateInterpolator : BaseInterpolator
	{
		public DecelerateInterpolator() { }
		public DecelerateInterpolator(float factor) { }
		public override float GetInterpolation(float input) => 1 - (1 - input) * (1 - input);
	}

	public class OvershootInterpolator : BaseInterpolator
	{
		public OvershootInterpolator() { }
		public OvershootInterpolator(float tension) { }
		/// <summary>
		/// Linear here; Android's curve first passes beyond 1 and then settles.
		/// </summary>
		public override float GetInterpolation(float input) => input;
	}
}
