/*
 * Wraps an Android MediaPlayer and reports its life cycle and playback progress to one listener.
 * SetAudioSource resets the player, loads the source and prepares it asynchronously, and the
 * listener's OnPrepared then allows Play or Toggle. Progress is not read from the player: a
 * background loop adds a 100 ms tick to a shared counter while playing. SeekTo, Stop and
 * completion set that counter, and a CancellationTokenSource replaced on every Play stops the
 * previous loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Media;
using Android.Net;
using Java.Util.Concurrent.Atomic;
using Utility;

namespace PhoneBook.Droid.Utility
{
    public class DefaultSoundViewPlayer
    {
        public bool IsPlaying
        {
            get
            {
                return mediaPlayer.IsPlaying;
            }
        }

        public int Duration
        {
            get
            {
                return mediaPlayer.Duration;
            }
        }

        /// <summary>
        /// Tick length in milliseconds, used both for the delay and for each counter step.
        /// </summary>
        private readonly int interval = 100;
        private MediaPlayer mediaPlayer = new MediaPlayer();
        private AtomicLong durationCounter = new AtomicLong();
        private CancellationTokenSource cts = new CancellationTokenSource();

        private ISoundViewPlayerListener soundViewPlayerListener;

        public DefaultSoundViewPlayer(ISoundViewPlayerListener soundViewPlayerListener)
        {
            this.soundViewPlayerListener = soundViewPlayerListener;
        }

        /// <summary>
        /// The loop waits first and checks cancellation after the delay, so a loop cancelled during
        /// its wait exits without sending one more progress report.
        /// </summary>
        private async Task DurationRunner(CancellationToken ct)
        {
            while (true)
            {
                await Task.Delay(interval);
                if (ct.IsCancellationRequested)
                {
                    break;
                }
                soundViewPlayerListener.OnDurationProgress(this, Duration, durationCounter.AddAndGet(interval));
            }
        }

        public void PreparePlayer()
        {
            // The Prepared handler is attached before PrepareAsync so the event cannot be raised
            // before anyone listens.
            mediaPlayer.Prepared += (s, e) =>
            {
                soundViewPlayerListener.OnPrepared(this);
            };
            mediaPlayer.PrepareAsync();
            mediaPlayer.Completion += (s, e) =>
            {
                soundViewPlayerListener.OnComplete(this);
                durationCounter.Set(0);
                cts.Cancel();
            };
        }

        public void SetAudioSource(Context context, Android.Net.Uri uri)
        {
            mediaPlayer.Reset();
            mediaPlayer.SetDataSource(context, uri);
            PreparePlayer();
        }

        public void Reset()
        {
            mediaPlayer.Reset();
        }

        public void SeekTo(int msec)
        {
            mediaPlayer.SeekTo(msec);
            durationCounter.Set(msec);
        }

        public void Play()
        {
            mediaPlayer.Start();
            soundViewPlayerListener.OnPlay(this);
            // The earlier runner is stopped before a new token is made, so two loops never both
            // add to the counter.
            cts.Cancel();
            cts = new CancellationTokenSource();
            DurationRunner(cts.Token).DoNotAwait();
        }

        public void Pause()
        {
            mediaPlayer.Pause();
            cts.Cancel();
            soundViewPlayerListener.OnPause(this);
        }

        public void Stop()
        {
            mediaPlayer.Stop();
            cts.Cancel();
            durationCounter.Set(0);
            try
            {
                // A stopped MediaPlayer must be prepared again before Start, and here that is done
                // synchronously. A failure is only written to the console and leaves OnPrepared
                // unsent.
                mediaPlayer.Prepare();
                soundViewPlayerListener.OnPrepared(this);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public void Toggle()
        {
            if (mediaPlayer.IsPlaying)
                Pause();
            else
                Play();
        }
    }
}
