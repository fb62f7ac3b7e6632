// Stand-in for Android.Widget.ProgressBar and SeekBar: progress values; nothing spins.
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	[Register("android/widget/ProgressBar", DoNotGenerateAcw = true)]
	public class ProgressBar : View
	{
		int progress;

		public ProgressBar(Context context) : base(context) { }
		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>
		/// Lowering Max does not pull Progress down here, unlike Android, which clamps it to the
		/// new max.
		/// </summary>
		public virtual int Max { get; set; } = 100;
		public virtual int Min { get; set; }
		public virtual bool Indeterminate { get; set; }
		public virtual int SecondaryProgress { get; set; }

		public virtual int Progress
		{
			get => progress;
			// Progress changes even while Indeterminate, unlike Android, which ignores setProgress
			// then.
			set {
				int clamped = Math.Clamp(value, Min, Max);
				if (clamped == progress)
					return;
				progress = clamped;
				OnProgressChanged(clamped);
			}
		}

		internal virtual void OnProgressChanged(int value)
		{
		}

		public void SetProgress(int progress, bool animate) => Progress = progress;

		public Android.Content.Res.ColorStateList ProgressTintList { get; set; }
		public Android.Content.Res.ColorStateList IndeterminateTintList { get; set; }
		public Android.Graphics.PorterDuff.Mode IndeterminateTintMode { get; set; }
		public Android.Graphics.Drawables.Drawable ProgressDrawable { get; set; }
		public Android.Graphics.Drawables.Drawable IndeterminateDrawable { get; set; }
	}

	[Register("android/widget/SeekBar", DoNotGenerateAcw = true)]
	public class SeekBar : ProgressBar
	{
		public SeekBar(Context context) : base(context) { }
		public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected SeekBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;
		public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

		bool fromUser;

		internal override void OnProgressChanged(int value) => ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, value, fromUser));

		/// <summary>A finger touches the thumb, moves it to the value and lets go.</summary>
		public void Slide(int value)
		{
			StartTrackingTouch?.Invoke(this, new StartTrackingTouchEventArgs());
			fromUser = true;
			Progress = value;
			fromUser = false;
			StopTrackingTouch?.Invoke(this, new StopTrackingTouchEventArgs());
		}

		public Android.Graphics.Drawables.Drawable Thumb { get; set; }

		public class ProgressChangedEventArgs : EventArgs
		{
			public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
			public SeekBar SeekBar { get; }
			public int Progress { get; }
			public bool FromUser { get; }
		}

		public class StartTrackingTouchEventArgs : EventArgs
		{
		}

		public class StopTrackingTouchEventArgs : EventArgs
		{
		}
	}
}
