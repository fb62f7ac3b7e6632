/*
 * Decodes the first track of a media file into one array of 16-bit samples, using MediaExtractor
 * and MediaCodec. A single loop alternates between two steps: it feeds compressed samples from the
 * extractor into codec input buffers, then drains decoded output buffers into a growing array. The
 * loop ends when the codec signals end of stream. If fifty passes in a row yield no non-empty
 * output, it throws instead of returning.
 */
using System;
using Android.Media;

namespace PhoneBook.Droid.Utility
{
	public static class AudioDecoder
	{
		public static short[] DecodeToMemory(string srcPath)
		{
			var container = new short[] { };

			int containerLength = 0;

			var mediaExtractor = new MediaExtractor();
			mediaExtractor.SetDataSource(srcPath);

			var mediaFormat = mediaExtractor.GetTrackFormat(0);

			MediaCodec mediaCodec;
			Java.Nio.ByteBuffer[] inputBuffers, outputBuffers;

			var mime = mediaFormat.GetString(MediaFormat.KeyMime);

			var menu = mediaFormat;

			mediaCodec = MediaCodec.CreateDecoderByType(mime);
			mediaCodec.Configure(menu, null, null, 0);

			mediaCodec.Start();

			inputBuffers = mediaCodec.GetInputBuffers();
			outputBuffers = mediaCodec.GetOutputBuffers();

			// Selection must come before ReadSampleData below, which reads only from selected
			// tracks; the codec was already configured from this same track's format.
			mediaExtractor.SelectTrack(0);

			var timeoutms = 5000L;

			var bufferInfo = new MediaCodec.BufferInfo();

			var sawInputEOS = false;

			var sawOutputEOS = false;

			var noOutputCounter = 0;

			var noOutputCounterLimit = 50;

			var numFrame = 0;

			// noOutputCounter counts passes since the last non-empty output buffer; it also rises
			// on passes that only feed input, so it bounds stalls rather than total work.
			while (!sawOutputEOS && noOutputCounter < noOutputCounterLimit)
			{
				noOutputCounter++;

				if (!sawInputEOS)
				{
					var inputBufIndex = mediaCodec.DequeueInputBuffer(timeoutms);

					if (inputBufIndex >= 0)
					{
						var dstBuf = inputBuffers[inputBufIndex];

						var sampleSize = mediaExtractor.ReadSampleData(dstBuf, 0);

						var presentationTimeUs = 0L;

						// A negative size means the extractor has no more samples; an empty buffer
						// flagged EndOfStream is then queued so the codec can flush its remaining
						// output.
						if (sampleSize < 0)
						{
							Console.WriteLine("saw input EOS.");

							sawInputEOS = true;

							sampleSize = 0;
						}
						else
						{
							numFrame++;

							presentationTimeUs = mediaExtractor.SampleTime;
						}

						mediaCodec.QueueInputBuffer(inputBufIndex, 0, sampleSize, presentationTimeUs, sawInputEOS ? MediaCodecBufferFlags.EndOfStream : 0);

						if (!sawInputEOS)
						{
							mediaExtractor.Advance();
						}
					}
				}

				var res = mediaCodec.DequeueOutputBuffer(bufferInfo, timeoutms);

				if (res >= 0)
				{
					Console.WriteLine("got frame, size " + bufferInfo.Size + "/" + bufferInfo.PresentationTimeUs);

					if (bufferInfo.Size > 0)
					{
						noOutputCounter = 0;
					}

					var outputBufIndex = res;

					var buffer = outputBuffers[outputBufIndex];

					// Size is in bytes and each sample takes two, so 4096 bytes need 2048 slots;
					// with 2048 already used in a 2048-slot array, the array grows to 4096.
					if (containerLength + bufferInfo.Size / 2 >= container.Length)
					{
						container = Java.Util.Arrays.CopyOf(container, containerLength + bufferInfo.Size / 2);
					}

					buffer.Position(bufferInfo.Offset);

					for (int i = 0; i < bufferInfo.Size; i += 2)
					{
						container[containerLength++] = buffer.Short;
					}

					mediaCodec.ReleaseOutputBuffer(outputBufIndex, false);

					if ((bufferInfo.Flags & MediaCodecBufferFlags.EndOfStream) != 0)
					{
						Console.WriteLine("saw output EOS.");

						sawOutputEOS = true;
					}
				}
				else if (res == (int) MediaCodecInfoState.OutputBuffersChanged)
				{
					outputBuffers = mediaCodec.GetOutputBuffers();

					Console.WriteLine("output buffers have changed.");
				}
				else if (res == (int) MediaCodecInfoState.OutputFormatChanged)
				{
					var outputFormat = mediaCodec.OutputFormat;

					Console.WriteLine("output format has changed to " + outputFormat);
				}
				else
				{
					Console.WriteLine("dequeueOutputBuffer returned " + res);
				}
			}

			if (noOutputCounter >= noOutputCounterLimit)
			{
				throw new Exception("decoder stopped outputing data");
			}

			mediaCodec.Stop();
			mediaCodec.Release();

			return container;
		}
	}
}
