using System.Threading.Tasks;
using Android.Media;

namespace PhoneBook.Droid.Utility
{
	/// <summary>
	/// Records the microphone into a WAV file (16-bit mono PCM), the form AudioPanel's visualizer
	/// reads: the samples are written as they come, the header's sizes once the recording stops.
	/// </summary>
	public class WavRecorder
	{
		private const int SampleRate = 16000;

		private readonly AudioRecord record;
		private readonly int bufferSize = AudioRecord.GetMinBufferSize(SampleRate, ChannelIn.Mono, Encoding.Pcm16bit);
		private Task writing;

		public WavRecorder()
		{
			record = new AudioRecord(AudioSource.Mic, SampleRate, ChannelIn.Mono, Encoding.Pcm16bit, bufferSize);
		}

		public void Start(string path)
		{
			var writer = new PcmWaveWriter(path, 1, SampleRate, 16);
			record.StartRecording();
			writing = Task.Run(() =>
			{
				var buffer = new short[bufferSize / 2];
				int read;
				while ((read = record.Read(buffer, 0, buffer.Length)) > 0)
					writer.WriteSample16(buffer[..read]);
				writer.Close();
			});
		}

		public async Task Stop()
		{
			record.Stop();
			await writing;
			record.Release();
		}
	}
}
