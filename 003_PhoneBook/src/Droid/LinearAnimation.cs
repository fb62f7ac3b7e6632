/*
 * View animation that applies no transform of its own and passes each frame's interpolated
 * progress, from 0 to 1, to the caller's delegate.
 */
using Android.Views.Animations;
using System;

namespace PhoneBook.Droid
{
    public class LinearAnimation : Animation
    {
        private readonly Action<float> transformationDelegate;

        public LinearAnimation(Action<float> transformationDelegate)
        {
            this.transformationDelegate = transformationDelegate;
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation t)
        {
            transformationDelegate?.Invoke(interpolatedTime);
        }
    }

}
