// Stand-in for Android.Media's MediaExtractor, MediaFormat and MediaCodec, as AudioDecoder calls
// them. The stand-in device reads one kind of media: WAV files (RIFF, 16-bit PCM), whose one track
// is "audio/raw"; its one decoder, for "audio/raw", hands on the samples as they come. Other
// files and types are refused as a device without their extractor or codec refuses them.
using Android.Runtime;
using Android.Views;
using Java.Nio;

namespace Android.Media
{
	[Register("android/media/MediaFormat", DoNotGenerateAcw = true)]
	public sealed class MediaFormat : Java.Lang.Object
	{
		public const string KeyMime = "mime";
		public const string KeySampleRate = "sample-rate";
		public const string KeyChannelCount = "channel-count";
		public const string KeyDuration = "durationUs";

		internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

		public string GetString(string name) => Values.TryGetValue(name, out var value) ? value : null;

		public override string ToString() => "{" + string.Join(", ", Values.Select(v => v.Key + "=" + v.Value)) + "}";
	}

	[Register("android/media/MediaExtractor", DoNotGenerateAcw = true)]
	public sealed class MediaExtractor : Java.Lang.Object
	{
		const int SampleSize = 4096;

		byte[] data = Array.Empty<byte>();
		int bytesPerSecond = 1;
		int position;
		MediaFormat format;

		/// <summary>Reads a WAV file: its format and the bytes of its "data" chunk.</summary>
		public void SetDataSource(string path)
		{
			var file = File.ReadAllBytes(path);
			if (file.Length < 12 || System.Text.Encoding.ASCII.GetString(file, 0, 4) != "RIFF" || System.Text.Encoding.ASCII.GetString(file, 8, 4) != "WAVE")
				throw new Java.IO.IOException("Failed to instantiate extractor.");
			format = new MediaFormat();
			format.Values[MediaFormat.KeyMime] = "audio/raw";
			for (int at = 12; at + 8 <= file.Length;) {
				string id = System.Text.Encoding.ASCII.GetString(file, at, 4);
				int size = Math.Min(BitConverter.ToInt32(file, at + 4), file.Length - at - 8);
				if (id == "fmt ") {
					int channels = BitConverter.ToInt16(file, at + 10);
					int rate = BitConverter.ToInt32(file, at + 12);
					format.Values[MediaFormat.KeyChannelCount] = channels.ToString();
					format.Values[MediaFormat.KeySampleRate] = rate.ToString();
					bytesPerSecond = Math.Max(1, rate * channels * 2);
				} else if (id == "data")
					data = file.AsSpan(at + 8, size).ToArray();
				at += 8 + size + (size & 1);
			}
			format.Values[MediaFormat.KeyDuration] = (data.Length * 1000000L / bytesPerSecond).ToString();
		}

		public MediaFormat GetTrackFormat(int index) => index == 0 && format != null ? format : throw new Java.Lang.IllegalArgumentException("No track " + index + ".");

		/// <summary>
		/// This stub selects nothing: samples are read whether or not this is called, unlike
		/// Android, where ReadSampleData gives -1 until a track is selected.
		/// </summary>
		public void SelectTrack(int index) { }

		/// <summary>Puts the current sample into the buffer at the offset; -1 when none is left.</summary>
		public int ReadSampleData(ByteBuffer byteBuf, int offset)
		{
			if (position >= data.Length)
				return -1;
			int size = Math.Min(SampleSize, data.Length - position);
			int kept = byteBuf.Position();
			byteBuf.Position(offset).Put(data.AsSpan(position, size).ToArray());
			byteBuf.Position(kept);
			return size;
		}

		/// <summary>The current sample's time, in microseconds.</summary>
		public long SampleTime => position >= data.Length ? -1 : position * 1000000L / bytesPerSecond;

		public bool Advance()
		{
			position += SampleSize;
			return position < data.Length;
		}
	}

	[Register("android/media/MediaCrypto", DoNotGenerateAcw = true)]
	public sealed class MediaCrypto : Java.Lang.Object
	{
	}

	[Flags]
	public enum MediaCodecBufferFlags
	{
		None = 0,
		KeyFrame = 1,
		CodecConfig = 2,
		EndOfStream = 4,
	}

	public enum MediaCodecInfoState
	{
		TryAgainLater = -1,
		OutputFormatChanged = -2,
		OutputBuffersChanged = -3,
	}

	[Register("android/media/MediaCodec", DoNotGenerateAcw = true)]
	public sealed class MediaCodec : Java.Lang.Object
	{
		const int Buffers = 4;
		const int BufferSize = 65536;

		readonly ByteBuffer[] inputBuffers = Enumerable.Range(0, Buffers).Select(_ => ByteBuffer.AllocateDirect(BufferSize)).ToArray();
		readonly ByteBuffer[] outputBuffers = Enumerable.Range(0, Buffers).Select(_ => ByteBuffer.AllocateDirect(BufferSize)).ToArray();
		readonly bool[] inputFree = Enumerable.Repeat(true, Buffers).ToArray();
		readonly bool[] outputFree = Enumerable.Repeat(true, Buffers).ToArray();
		readonly Queue<(byte[] Bytes, long TimeUs, MediaCodecBufferFlags Flags)> decoded = new Queue<(byte[], long, MediaCodecBufferFlags)>();

		MediaCodec() { }

		public static MediaCodec CreateDecoderByType(string type) =>
			type == "audio/raw" ? new MediaCodec() : throw new Java.IO.IOException("No decoder for " + type + ".");

		public MediaFormat OutputFormat { get; private set; }

		public void Configure(MediaFormat format, Surface surface, MediaCrypto crypto, int flags) => OutputFormat = format;

		/// <summary>
		/// Start, Stop and Release change no state in this stub, so buffers can be dequeued before
		/// Start or after Release, where Android throws IllegalStateException.
		/// </summary>
		public void Start() { }
		public void Stop() { }
		public void Release() { }

		public ByteBuffer[] GetInputBuffers() => inputBuffers;
		public ByteBuffer[] GetOutputBuffers() => outputBuffers;

		/// <summary>
		/// The timeout is ignored in this stub: with no free buffer it answers TryAgainLater at
		/// once, while Android waits up to timeoutUs for one.
		/// </summary>
		public int DequeueInputBuffer(long timeoutUs) => Take(inputFree);

		/// <summary>Raw audio needs no decoding: the queued bytes are the decoded ones.</summary>
		public void QueueInputBuffer(int index, int offset, int size, long presentationTimeUs, MediaCodecBufferFlags flags)
		{
			var bytes = new byte[size];
			inputBuffers[index].Position(offset).Get(bytes, 0, size);
			inputBuffers[index].Position(0);
			inputFree[index] = true;
			decoded.Enqueue((bytes, presentationTimeUs, flags));
		}

		public int DequeueOutputBuffer(BufferInfo info, long timeoutUs)
		{
			if (decoded.Count == 0)
				return (int)MediaCodecInfoState.TryAgainLater;
			int index = Take(outputFree);
			if (index < 0)
				return index;
			var (bytes, time, flags) = decoded.Dequeue();
			outputBuffers[index].Position(0).Put(bytes);
			outputBuffers[index].Position(0);
			info.Offset = 0;
			info.Size = bytes.Length;
			info.PresentationTimeUs = time;
			info.Flags = flags;
			return index;
		}

		public void ReleaseOutputBuffer(int index, bool render) => outputFree[index] = true;

		static int Take(bool[] free)
		{
			int index = Array.IndexOf(free, true);
			if (index < 0)
				return (int)MediaCodecInfoState.TryAgainLater;
			free[index] = false;
			return index;
		}

		[Register("android/media/MediaCodec$BufferInfo", DoNotGenerateAcw = true)]
		public sealed class BufferInfo : Java.Lang.Object
		{
			public int Offset { get; set; }
			public int Size { get; set; }
			public long PresentationTimeUs { get; set; }
			public MediaCodecBufferFlags Flags { get; set; }
		}
	}
}
