/*
 * A square button that shows either a static image or a looping Lottie animation, never both, and
 * sizes itself to whichever child is currently visible. StartAnimation and StopAnimation swap the
 * two children's visibility, and that visibility decides both what MeasureAndLayout measures and
 * what IsAnimating reports. AnimationName must be set before StartAnimation, since it is loaded by
 * name on every start.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Airbnb.Lottie;
using System;

namespace PhoneBook.Droid.Modules.OrderControl
{
    public class AnimatedButton : BaseViewGroup
    {
        private ImageView imgView;
        private LottieAnimationView animView;

        public string AnimationName { get; set; }
        /// <summary>
        /// True only while the animation view is both visible and playing, so after StopAnimation
        /// hides it this turns false and StartAnimation can run again.
        /// </summary>
        public bool IsAnimating
        {
            get
            {
                return ViewUtil.IsVisible(animView) && animView.IsAnimating;
            }
        }

        public AnimatedButton(Context context) : base(context) { }

        public AnimatedButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public AnimatedButton(Context context, IAttributeSet attrs, int defStyleAttr) :
            base(context, attrs, defStyleAttr)
        { }

        public AnimatedButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) :
            base(context, attrs, defStyleAttr, defStyleRes)
        { }

        protected AnimatedButton(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) :
            base(javaReference, transfer)
        { }

        protected override void Initialize()
        {
            base.Initialize();

            imgView = new ImageView(Context);
            AddView(imgView);

            // The animation loops forever; it ends only when StopAnimation swaps the image back
            // in.
            animView = new LottieAnimationView(Context).Apply(_ =>
            {
                _.RepeatCount = LottieDrawable.Infinite;
            });
            // Starts hidden so the first measure pass sizes the button from the image.
            ViewUtil.MakeGone(animView);
            AddView(animView);
        }

        /// <summary>
        /// Sizes to whichever child is visible; a call with needLayout false measures, and a call
        /// with needLayout true places that child at the origin using those measured sizes.
        /// </summary>
        protected override Size MeasureAndLayout(Size size, bool needLayout)
        {
            if (ViewUtil.IsVisible(imgView))
            {
                if (needLayout)
                {
                    ViewUtil.Layout(imgView, 0, 0);
                }
                else
                {
                    ViewUtil.Measure(imgView);
                }
                return new Size(imgView.MeasuredWidth, imgView.MeasuredHeight);
            }
            else
            {
                if (needLayout)
                {
                    ViewUtil.Layout(animView, 0, 0);
                }
                else
                {
                    // The animation gets a fixed 64dp square rather than its own content size.
                    int size2 = DpToPxInt(64f);
                    ViewUtil.SetMeasuredSize(animView, size2, size2);
                }
                return new Size(animView.MeasuredWidth, animView.MeasuredHeight);
            }
            
        }

        public void SetImage(int resId)
        {
            imgView.SetImageResource(resId);
        }

        public void StartAnimation()
        {
            // Guards against reloading and restarting an animation that is already playing.
            if (IsAnimating)
            {
                return;   
            }
            animView.SetAnimation(AnimationName);
            animView.PlayAnimation();
            ViewUtil.MakeGone(imgView);
            ViewUtil.MakeVisible(animView);
        }

        public void StopAnimation()
        {
            // Hiding the animation view here is what makes IsAnimating return false.
            animView.ClearAnimation();
            ViewUtil.MakeVisible(imgView);
            ViewUtil.MakeGone(animView);
        }
    }
}
