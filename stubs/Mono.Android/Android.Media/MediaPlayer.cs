// Stand-in for Android.Media.MediaPlayer: the stand-in device has no sound; a player keeps its
// source and state, is prepared at once (its length read from the source's track) and completes
// when started.
using Android.Content;
using Android.Runtime;

namespace Android.Media
{
	[Register("android/media/MediaPlayer", DoNotGenerateAcw = true)]
	public class MediaPlayer : Java.Lang.Object
	{
		public event EventHandler Prepared;
		public event EventHandler Completion;

		public Android.Net.Uri Source { get; private set; }
		public bool IsPlaying { get; private set; }
		public int Duration { get; private set; }
		public int CurrentPosition { get; private set; }

		public void SetDataSource(Context context, Android.Net.Uri uri) => Source = uri;
		public void SetDataSource(string path) => Source = Android.Net.Uri.Parse(path);

		public void Prepare()
		{
			var extractor = new MediaExtractor();
			extractor.SetDataSource(Source.Path);
			Duration = (int)(long.Parse(extractor.GetTrackFormat(0).GetString(MediaFormat.KeyDuration)) / 1000);
		}

		public void PrepareAsync() => Android.OS.Looper.MainLooper.Enqueue(() => { Prepare(); Prepared?.Invoke(this, EventArgs.Empty); });

		public void Start()
		{
			IsPlaying = true;
			Android.OS.Looper.MainLooper.Enqueue(() => {
				IsPlaying = false;
				CurrentPosition = Duration;
				Completion?.Invoke(this, EventArgs.Empty);
			});
		}

		public void Pause() => IsPlaying = false;
		public void Stop() => IsPlaying = false;
		public void SeekTo(int msec) => CurrentPosition = msec;
		public void Reset() { IsPlaying = false; Source = null; CurrentPosition = 0; Duration = 0; }
		public void Release() => Reset();
	}
}
