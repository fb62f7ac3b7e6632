// Stand-in for Com.Airbnb.Lottie's LottieAnimationView and LottieDrawable: plain, it keeps which
// animation it has and whether it plays; nothing is drawn.
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Com.Airbnb.Lottie
{
	[Register("com/airbnb/lottie/LottieAnimationView", DoNotGenerateAcw = true)]
	public class LottieAnimationView : Android.Widget.ImageView
	{
		public LottieAnimationView(Context context) : base(context) { }
		public LottieAnimationView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public string AnimationName { get; private set; }
		public bool IsAnimating { get; private set; }
		public int RepeatCount { get; set; }
		public float Speed { get; set; } = 1f;

		public void SetAnimation(string assetName) => AnimationName = assetName;
		/// <summary>
		/// The raw resource id is only stored as text, where Lottie loads and parses the animation
		/// from that resource.
		/// </summary>
		public void SetAnimation(int rawRes) => AnimationName = rawRes.ToString();
		public void PlayAnimation() => IsAnimating = true;
		public void PauseAnimation() => IsAnimating = false;
		public void CancelAnimation() => IsAnimating = false;
		public new void ClearAnimation()
		{
			IsAnimating = false;
			base.ClearAnimation();
		}
	}

	public static class LottieDrawable
	{
		public const int Infinite = -1;
		public const int Restart = 1;
		public const int Reverse = 2;
	}
}
