// Stand-in for Android.Animation: property animators that jump to their end value on the main
// looper, telling their update and end listeners as they go.
using Android.Runtime;

namespace Android.Animation
{
	[Register("android/animation/TimeInterpolator", DoNotGenerateAcw = true)]
	public interface ITimeInterpolator : IJavaObject
	{
		float GetInterpolation(float input);
	}

	[Register("android/animation/TypeEvaluator", DoNotGenerateAcw = true)]
	public interface ITypeEvaluator : IJavaObject
	{
		Java.Lang.Object Evaluate(float fraction, Java.Lang.Object startValue, Java.Lang.Object endValue);
	}

	[Register("android/animation/Animator", DoNotGenerateAcw = true)]
	public abstract class Animator : Java.Lang.Object
	{
		readonly List<IAnimatorListener> listeners = new();

		public event EventHandler AnimationStart;
		public event EventHandler AnimationEnd;
		public event EventHandler AnimationCancel;
		public event EventHandler AnimationRepeat;

		public virtual long Duration { get; set; } = 300;
		public virtual long StartDelay { get; set; }
		public virtual ITimeInterpolator Interpolator { get; set; }
		public bool IsRunning { get; protected set; }
		public bool IsStarted { get; protected set; }

		public virtual Animator SetDuration(long duration)
		{
			Duration = duration;
			return this;
		}

		public void SetInterpolator(ITimeInterpolator value) => Interpolator = value;
		public void AddListener(IAnimatorListener listener) => listeners.Add(listener);
		public void RemoveListener(IAnimatorListener listener) => listeners.Remove(listener);
		public void RemoveAllListeners() => listeners.Clear();
		public void SetTarget(Java.Lang.Object target) { }

		/// <summary>
		/// Nothing plays over time: Run is queued on the main looper and jumps straight to the end,
		/// so Duration, StartDelay and Interpolator have no effect, unlike Android, which animates
		/// frame by frame.
		/// </summary>
		public virtual void Start()
		{
			IsStarted = IsRunning = true;
			Android.OS.Looper.MainLooper.Enqueue(Run);
		}

		void Run()
		{
			if (!IsRunning)
				return;
			foreach (var l in listeners.ToList())
				l.OnAnimationStart(this);
			AnimationStart?.Invoke(this, EventArgs.Empty);
			Finish();
			IsRunning = IsStarted = false;
			foreach (var l in listeners.ToList())
				l.OnAnimationEnd(this);
			AnimationEnd?.Invoke(this, EventArgs.Empty);
		}

		internal virtual void Finish()
		{
		}

		public virtual void Cancel()
		{
			if (!IsRunning)
				return;
			IsRunning = IsStarted = false;
			foreach (var l in listeners.ToList())
				l.OnAnimationCancel(this);
			AnimationCancel?.Invoke(this, EventArgs.Empty);
			foreach (var l in listeners.ToList())
				l.OnAnimationEnd(this);
			AnimationEnd?.Invoke(this, EventArgs.Empty);
		}

		public virtual void End()
		{
			if (IsRunning)
				Run();
		}

		public interface IAnimatorListener : IJavaObject
		{
			void OnAnimationCancel(Animator animation);
			void OnAnimationEnd(Animator animation);
			void OnAnimationRepeat(Animator animation);
			void OnAnimationStart(Animator animation);
		}
	}

	[Register("android/animation/AnimatorListenerAdapter", DoNotGenerateAcw = true)]
	public abstract class AnimatorListenerAdapter : Java.Lang.Object, Animator.IAnimatorListener
	{
		public virtual void OnAnimationCancel(Animator animation) { }
		public virtual void OnAnimationEnd(Animator animation) { }
		public virtual void OnAnimationRepeat(Animator animation) { }
		public virtual void OnAnimationStart(Animator animation) { }
	}

	[Register("android/animation/ValueAnimator", DoNotGenerateAcw = true)]
	public class ValueAnimator : Animator
	{
		object[] values = new object[0];
		readonly List<IAnimatorUpdateListener> updateListeners = new();
		ITypeEvaluator evaluator;

		public event EventHandler<AnimatorUpdateEventArgs> Update;

		public ValueAnimator() { }

		public static ValueAnimator OfInt(params int[] values) { var a = new ValueAnimator(); a.SetIntValues(values); return a; }
		public static ValueAnimator OfFloat(params float[] values) { var a = new ValueAnimator(); a.SetFloatValues(values); return a; }
		public static ValueAnimator OfObject(ITypeEvaluator evaluator, params Java.Lang.Object[] values) { var a = new ValueAnimator(); a.SetEvaluator(evaluator); a.SetObjectValues(values); return a; }

		public new ValueAnimator SetDuration(long duration) { Duration = duration; return this; }
		public void SetIntValues(params int[] values) => this.values = values.Cast<object>().ToArray();
		public void SetFloatValues(params float[] values) => this.values = values.Cast<object>().ToArray();
		public void SetObjectValues(params Java.Lang.Object[] values) => this.values = values.Cast<object>().ToArray();
		public void SetEvaluator(ITypeEvaluator value) => evaluator = value;
		public void AddUpdateListener(IAnimatorUpdateListener listener) => updateListeners.Add(listener);
		public void RemoveAllUpdateListeners() => updateListeners.Clear();
		public int RepeatCount { get; set; }
		public int RepeatMode { get; set; }
		public float AnimatedFraction { get; private set; }

		public Java.Lang.Object AnimatedValue
		{
			get {
				// This gives the last value at any time, even before Start, where Android gives
				// the value at the current fraction.
				object last = values.LastOrDefault();
				return last switch {
					int i => new Java.Lang.Integer(i),
					float f => new Java.Lang.Float(f),
					Java.Lang.Object o => o,
					_ => null,
				};
			}
		}

		/// <summary>
		/// Update listeners are called once, with the fraction already 1, where Android calls them
		/// on every frame.
		/// </summary>
		internal override void Finish()
		{
			AnimatedFraction = 1f;
			OnEnd();
			foreach (var l in updateListeners.ToList())
				l.OnAnimationUpdate(this);
			Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
		}

		internal virtual void OnEnd()
		{
		}

		public interface IAnimatorUpdateListener : IJavaObject
		{
			void OnAnimationUpdate(ValueAnimator animation);
		}

		public class AnimatorUpdateEventArgs : EventArgs
		{
			public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; }
			public ValueAnimator Animation { get; }
		}
	}

	[Register("android/animation/ObjectAnimator", DoNotGenerateAcw = true)]
	public class ObjectAnimator : ValueAnimator
	{
		Java.Lang.Object target;
		string propertyName;

		public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
		{
			var a = new ObjectAnimator { target = target, propertyName = propertyName };
			a.SetFloatValues(values);
			return a;
		}

		public static ObjectAnimator OfInt(Java.Lang.Object target, string propertyName, params int[] values)
		{
			var a = new ObjectAnimator { target = target, propertyName = propertyName };
			a.SetIntValues(values);
			return a;
		}

		public new ObjectAnimator SetDuration(long duration) { Duration = duration; return this; }

		/// <summary>Sets the target's property (by its Java name, e.g. "alpha") to the end value.</summary>
		internal override void OnEnd()
		{
			if (target == null || string.IsNullOrEmpty(propertyName))
				return;
			// The C# property is found by capitalising the Java name through reflection (alpha
			// gives Alpha), where Android calls the Java setter, such as setAlpha.
			string name = char.ToUpperInvariant(propertyName[0]) + propertyName.Substring(1);
			var property = target.GetType().GetProperty(name);
			object value = AnimatedValue is Java.Lang.Object o && property != null ? Convert.ChangeType(Java.Lang.Number.ValueOf(o), property.PropertyType) : null;
			if (property?.CanWrite == true && value != null)
				property.SetValue(target, value);
		}
	}

	[Register("android/animation/AnimatorSet", DoNotGenerateAcw = true)]
	public sealed class AnimatorSet : Animator
	{
		readonly List<Animator> animators = new();

		public void PlayTogether(params Animator[] items) => animators.AddRange(items);
		/// <summary>
		/// The order is not kept, and all children end together when the set finishes, whereas
		/// Android plays them one after another; Before and After below add children the same way.
		/// </summary>
		public void PlaySequentially(params Animator[] items) => animators.AddRange(items);
		public Builder Play(Animator anim) { animators.Add(anim); return new Builder(this); }
		public new AnimatorSet SetDuration(long duration) { Duration = duration; return this; }

		internal override void Finish()
		{
			foreach (var a in animators)
				a.End();
		}

		public override void Start()
		{
			foreach (var a in animators)
				a.Start();
			base.Start();
		}

		public sealed class Builder : Java.Lang.Object
		{
			readonly AnimatorSet set;
			internal Builder(AnimatorSet set) { this.set = set; }
			public Builder With(Animator anim) { set.animators.Add(anim); return this; }
			public Builder Before(Animator anim) { set.animators.Add(anim); return this; }
			public Builder After(Animator anim) { set.animators.Add(anim); return this; }
		}
	}

	public class FloatEvaluator : Java.Lang.Object, ITypeEvaluator
	{
		public Java.Lang.Object Evaluate(float fraction, Java.Lang.Object startValue, Java.Lang.Object endValue)
		{
			float start = (float)Java.Lang.Number.ValueOf(startValue), end = (float)Java.Lang.Number.ValueOf(endValue);
			return new Java.Lang.Float(start + fraction * (end - start));
		}
	}

	public class IntEvaluator : Java.Lang.Object, ITypeEvaluator
	{
		public Java.Lang.Object Evaluate(float fraction, Java.Lang.Object startValue, Java.Lang.Object endValue)
		{
			int start = (int)Java.Lang.Number.ValueOf(startValue), end = (int)Java.Lang.Number.ValueOf(endValue);
			return new Java.Lang.Integer((int)(start + fraction * (end - start)));
		}
	}

	public class ArgbEvaluator : Java.Lang.Object, ITypeEvaluator
	{
		/// <summary>
		/// This returns the start colour until the fraction reaches 1, unlike Android, which blends
		/// each ARGB channel.
		/// </summary>
		public Java.Lang.Object Evaluate(float fraction, Java.Lang.Object startValue, Java.Lang.Object endValue) => fraction < 1 ? startValue : endValue;
	}

	[Register("android/animation/LayoutTransition", DoNotGenerateAcw = true)]
	public class LayoutTransition : Java.Lang.Object
	{
		/// <summary>
		/// Both do nothing here, whereas Android's LayoutTransition animates layout changes with
		/// them.
		/// </summary>
		public void EnableTransitionType(int transitionType) { }
		public void SetDuration(long duration) { }
		public const int Changing = 4;
	}

	[Register("android/animation/StateListAnimator", DoNotGenerateAcw = true)]
	public class StateListAnimator : Java.Lang.Object
	{
	}
}
