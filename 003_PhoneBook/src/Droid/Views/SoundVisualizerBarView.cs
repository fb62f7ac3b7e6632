/*
 * Draws an audio waveform as a row of bars and reports touches as seek fractions. UpdateVisualizer
 * reads PCM samples from a file, and Downsample reduces them to one peak per 4dp of width. OnDraw
 * scales each peak against the overall peak and colours bars left of the playback position with
 * the played colour. UpdatePlayerPercent moves that position, and a change of width triggers a
 * fresh downsample on the next draw.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Nfc;
using Android.Runtime;
using Android.Util;
using Android.Views;

using PhoneBook.Droid.Utility;

namespace PhoneBook.Droid.Views
{
	public class SoundVisualizerBarView : View
	{
		/// <summary>
		/// All samples from the last file read; null when no file is loaded.
		/// </summary>
		private short[] rawAudio;
		/// <summary>
		/// One peak per bar; null until Downsample fills it.
		/// </summary>
		private float[] samples;
		private float totalMax;
		/// <summary>
		/// Playback position in pixels from the left edge; bars that start before it use the played
		/// colour.
		/// </summary>
		private float denseness;
		private Context context;
		private readonly Paint playedStatePaint = new Paint();
		private readonly Paint notPlayedStatePaint = new Paint();

		/// <summary>
		/// Half-height, in raw pixels, of a bar at the overall peak.
		/// </summary>
		private readonly int VISUALIZER_HEIGHT = 28;

		public SoundVisualizerBarView(Context context) : base(context)
		{
			Init(context);
		}

		public SoundVisualizerBarView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Init(context);
		}

		public SoundVisualizerBarView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			Init(context);
		}

		public SoundVisualizerBarView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			Init(context);
		}

		protected SoundVisualizerBarView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			Init(context);
		}

		private void Init(Context context)
		{
			this.context = context;
			playedStatePaint.StrokeWidth = 1f;
			playedStatePaint.AntiAlias = true;
			playedStatePaint.Color = ViewUtil.GetColor(Resource.Color.primary, null);

			notPlayedStatePaint.StrokeWidth = 1f;
			notPlayedStatePaint.AntiAlias = true;
			notPlayedStatePaint.Color = ViewUtil.GetColor(Resource.Color.new_light_gray, null);
		}

		private int Dp(float value)
		{
			return ViewUtil.DpToPxInt(value);
		}

		private void Downsample()
		{
			// One slot per 4dp: a 2dp bar plus a 2dp gap.
			int samplesCount = Width / Dp(4f);

			if (samplesCount == 0) 
				return;

			if (rawAudio == null)
			{
				samples = null;
				return;
			}

			samples = new float[samplesCount];
			// Raw samples per bar. For example, 48000 samples over 100 bars gives 480 per bar, and
			// leftover samples after the last full group are dropped.
			int samplingFrequency = rawAudio.Length / samplesCount;

			int sample = 0;
			// Each group's peak starts at -20, so a group whose samples are all below -20 records
			// -20.
			int min = -20;
			float max = totalMax = min;
			int ind = 0;

			for (int i = 0; i < rawAudio.Length; i++)
			{
				float value = rawAudio[i];
				if (value > max)
					max = value;
				sample++;

				if (sample == samplingFrequency)
				{
					samples[ind] = max;
					if (max > totalMax)
						totalMax = max;

					ind++;
					max = min;
					sample = 0;

					// Stops once every bar has a peak.
					if (ind == samples.Length)
						break;
				}
			}
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			var width = View.GetDefaultSize(0, widthMeasureSpec);
			var height = View.GetDefaultSize(0, heightMeasureSpec);

			var minWidth = ViewUtil.DpToPxInt(20);

			// The height is never less than 20dp.
			if (height < minWidth)
			{
				height = minWidth;
			}

			SetMeasuredDimension(width, height);
		}

		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);

			if (Width == 0) 
				return;

			// Downsamples again when the width no longer matches the stored bars, or when there
			// are none yet.
			int samplesCount = Width / Dp(4f);
			if (samples == null || samples.Length != samplesCount)
			{
				Console.WriteLine("Downsampling");
				Downsample();
				if (samples == null) 
					return;
			}

			int h = Height / 2;

			for (int i = 0; i < samples.Length; i++)
			{
				float x = i * Dp(4f);
				// Each peak is taken relative to the loudest one. For example, 8000 against 16000
				// gives 0.5, a bar reaching 14 px above and below the centre.
				float perc = samples[i] / totalMax;
				// At least 1 px each way, so quiet parts still show a line.
				float y = Math.Max(1, VISUALIZER_HEIGHT * perc);
				float startY = h - y;
				float stopX = x + Dp(2f);
				float stopY = h + y;

				if (x < denseness)
				{
					canvas.DrawRect(x, startY, stopX, stopY, playedStatePaint);
				}
				else
				{
					canvas.DrawRect(x, startY, stopX, stopY, notPlayedStatePaint);
				}
			}
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			float touchPosX = e.GetX();
			float touchPosY = e.GetY();
			// Touch x as a fraction of width with no clamping; every touch event, including moves,
			// raises SeekRequested.
			float playedPercent = touchPosX / Width;

			SeekRequested?.Invoke(this, playedPercent);

			return true;
		}

		public void UpdateVisualizer(string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				rawAudio = null;
				samples = null;
				return;
			}

			// Reads the whole file synchronously on the calling thread before downsampling.
			PcmWaveReader pcmReader = new PcmWaveReader(url);
			rawAudio = pcmReader.Read();
			pcmReader.Close();

			Downsample();

			Invalidate();
		}

		public void UpdatePlayerPercent(float percent)
		{
			// Turns a 0–1 fraction into pixels, rounded up and clamped to the view's width.
			denseness = (int)Math.Ceiling(Width * percent);
			if (denseness < 0) denseness = 0;
			else if (denseness > Width) denseness = Width;

			Invalidate();
		}

		public event EventHandler<float> SeekRequested;
	}
}
