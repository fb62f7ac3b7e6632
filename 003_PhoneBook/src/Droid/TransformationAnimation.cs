/*
 * Runs the supplied delegate with each frame's interpolated time and leaves the Transformation
 * untouched, so callers can animate anything from the animation's timing.
 */
using Android.Views;
using Android.Views.Animations;
using System;

namespace PhoneBook.Droid
{
	public class TransformationAnimation : Animation
	{
		private readonly Action<float> transformationDelegate;

		public TransformationAnimation(Action<float> transformationDelegate)
		{
			this.transformationDelegate = transformationDelegate;
		}

		protected override void ApplyTransformation(float interpolatedTime, Transformation t)
		{
			transformationDelegate?.Invoke(interpolatedTime);
		}
	}
}
