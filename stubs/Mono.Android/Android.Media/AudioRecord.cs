// Stand-in for Android.Media.AudioRecord: the stand-in device's microphone hears silence. A
// recording hands out zero samples as fast as they would come (its sample rate, from its start to
// its stop), so what is read from it lasts as long as the recording did. Mono 16-bit PCM, the one
// form the app asks for.
using System.Diagnostics;
using Android.Runtime;

namespace Android.Media
{
	[Register("android/media/AudioRecord", DoNotGenerateAcw = true)]
	public class AudioRecord : Java.Lang.Object
	{
		readonly int samplesPerSecond;
		readonly Stopwatch clock = new();
		long delivered;

		public AudioRecord(AudioSource audioSource, int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat, int bufferSizeInBytes)
		{
			samplesPerSecond = sampleRateInHz;
		}

		/// <summary>A tenth of a second.</summary>
		public static int GetMinBufferSize(int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat) => sampleRateInHz / 10 * 2;

		public void StartRecording() => clock.Start();

		public void Stop() => clock.Stop();

		public void Release() { }

		/// <summary>
		/// Waits until the asked samples have been heard (or the recording stops) and fills them with
		/// silence; 0 once a stopped recording has handed out all it heard.
		/// </summary>
		public int Read(short[] audioData, int offsetInShorts, int sizeInShorts)
		{
			long heard;
			while ((heard = clock.ElapsedTicks * samplesPerSecond / Stopwatch.Frequency) - delivered < sizeInShorts && clock.IsRunning)
				Thread.Sleep(10);
			int count = (int)Math.Min(sizeInShorts, heard - delivered);
			Array.Clear(audioData, offsetInShorts, count);
			delivered += count;
			return count;
		}
	}

	public enum AudioSource
	{
		Mic = 1,
	}

	public enum ChannelIn
	{
		Mono = 16,
	}

	public enum Encoding
	{
		Pcm16bit = 2,
	}
}
