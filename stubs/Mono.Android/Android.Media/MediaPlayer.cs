// Stand-in for Android.Media.MediaPlayer: the device plays no sound. It keeps the player's state
// (source, prepared, playing, position) and raises Prepared on the main looper after PrepareAsync;
// a source's duration is unknown here (0).
using Android.Runtime;

namespace Android.Media
{
	[Register("android/media/MediaPlayer", DoNotGenerateAcw = true)]
	public class MediaPlayer : Java.Lang.Object
	{
		private Android.Net.Uri source;
		private bool prepared;
		private int position;

		public event EventHandler Prepared;
		public event EventHandler Completion;

		public bool IsPlaying { get; private set; }

		public int Duration => 0;

		public int CurrentPosition => position;

		public void SetDataSource(Android.Content.Context context, Android.Net.Uri uri)
		{
			if (source != null)
				throw new Java.Lang.IllegalStateException();
			source = uri;
		}

		public void Prepare()
		{
			if (source == null)
				throw new Java.Lang.IllegalStateException();
			prepared = true;
		}

		public void PrepareAsync()
		{
			Prepare();
			new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => Prepared?.Invoke(this, EventArgs.Empty));
		}

		public void Start()
		{
			if (!prepared)
				throw new Java.Lang.IllegalStateException();
			IsPlaying = true;
		}

		public void Pause() => IsPlaying = false;

		public void Stop()
		{
			IsPlaying = false;
			prepared = false;
			position = 0;
		}

		public void SeekTo(int msec) => position = msec;

		public void Reset()
		{
			Stop();
			source = null;
		}
	}
}
