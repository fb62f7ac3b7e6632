// Stand-in for Android.OS.CountDownTimer: ticks every interval and finishes after the time given,
// on the main looper.
using Android.Runtime;

namespace Android.OS
{
	[Register("android/os/CountDownTimer", DoNotGenerateAcw = true)]
	public abstract class CountDownTimer : Java.Lang.Object
	{
		readonly long millisInFuture, countDownInterval;
		readonly object token = new object();
		long stopAt;

		protected CountDownTimer(long millisInFuture, long countDownInterval)
		{
			this.millisInFuture = millisInFuture;
			this.countDownInterval = countDownInterval;
		}

		public abstract void OnFinish();

		public abstract void OnTick(long millisUntilFinished);

		public CountDownTimer Start()
		{
			stopAt = Looper.Now + millisInFuture;
			// Runs the first tick inside Start; Android's Start posts it to the timer's handler.
			Step();
			return this;
		}

		public void Cancel() => Looper.MainLooper.Remove((work, t) => t == token);

		void Step()
		{
			long left = stopAt - Looper.Now;
			if (left <= 0) {
				OnFinish();
				return;
			}
			OnTick(left);
			Looper.MainLooper.Enqueue(Step, Math.Min(left, countDownInterval), token);
		}
	}
}
