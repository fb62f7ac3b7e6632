/*
 * Writes 16-bit PCM audio into a WAV file that stays valid while it grows. The constructor writes
 * a 44-byte header with zero sizes, and WriteSample16 appends little-endian samples and counts
 * their bytes in dataSize. Flush, which Close also runs, goes back and patches the two size
 * fields. Until Flush or Close runs, the header still reports no data.
 */
using Java.IO;

namespace PhoneBook.Droid.Utility
{
    public class PcmWaveWriter
    {
        private static byte[] RIFF = new byte[] { 0x52, 0x49, 0x46, 0x46 };
        private static byte[] WAVE = new byte[] { 0x57, 0x41, 0x56, 0x45 };
        private static byte[] FMT = new byte[] { 0x66, 0x6d, 0x74, 0x20 };
        private static byte[] DATA = new byte[] { 0x64, 0x61, 0x74, 0x61 };

        private int numChannels;
        private long sampleRate;
        private int bitsPerSample;
        private RandomAccessFile file;
        private long dataSize;

        public PcmWaveWriter(string name, int numChannels, long sampleRate, int bitsPerSample)
        {
            file = new RandomAccessFile(name, "rw");
            this.numChannels = numChannels;
            this.sampleRate = sampleRate;
            this.bitsPerSample = bitsPerSample;
            WriteHeader();
        }

        private void WriteHeader()
        {
            file.Write(RIFF);
            // Placeholder for the RIFF chunk size, filled in by Flush.
            WriteUInt32(0);
            file.Write(WAVE);
            WriteFmtSubchunk();
            WriteDataSubchunk();
        }

        private void WriteUInt16(int paramInt)
        {
            file.Write(paramInt & 0xFF);
            file.Write((paramInt >> 8) & 0xFF);
        }

        /// <summary>
        /// Writes the low four bytes, least significant first. RandomAccessFile.Write(int) stores
        /// only the low eight bits of its argument, so the unmasked shifts still produce one byte
        /// each.
        /// </summary>
        private void WriteUInt32(long paramLong)
        {
            file.Write((int)(paramLong & 0xFF));
            file.Write((int)paramLong >> 8);
            file.Write((int)paramLong >> 16);
            file.Write((int)paramLong >> 24);
        }

        private void WriteFmtSubchunk()
        {
            file.Write(FMT);
            WriteUInt32(16); // fmt chunk size
            WriteUInt16(1); // audio format
            WriteUInt16(numChannels);
            WriteUInt32(sampleRate);
            // Example: 44100 Hz, 1 channel and 16 bits give a byte rate of 88200 and a block align
            // of 2.
            WriteUInt32(sampleRate * numChannels * bitsPerSample / 8); // byte rate
            WriteUInt16(numChannels * bitsPerSample / 8); // block align
            WriteUInt16(bitsPerSample);
        }

        private void WriteDataSubchunk()
        {
            file.Write(DATA);
            // This size field sits at offset 40, after 12 bytes of RIFF header, 24 bytes of fmt
            // chunk and the 4-byte data tag.
            WriteUInt32(dataSize);
        }

        private long GetRiffChunkSize()
        {
            // 36 is the header length after the RIFF size field: 4 for the WAVE tag, 24 for the
            // fmt chunk, and 8 for the data tag and its size.
            return 36 + dataSize;
        }

        public void Close()
        {
            Flush();
            file.Close();
        }

        /// <summary>
        /// Offset 4 holds the RIFF size, and offset 40 holds the data size. The file position is
        /// restored afterwards, so later writes continue at the end of the data.
        /// </summary>
        public void Flush()
        {
            long current = file.FilePointer;
            long pos = GetRiffChunkSize();
            file.Seek(4);
            WriteUInt32(pos);
            file.Seek(40);
            WriteUInt32(dataSize);
            file.Seek(current);
        }

        public void WriteSample16(short[] paramArrayOfshort)
        {
            // Each sample takes two bytes, low byte first.
            var array = new byte[paramArrayOfshort.Length * 2];
            int length = paramArrayOfshort.Length;
            int sampleIndex = 0;
            int byteIndex = 0;
            for (; sampleIndex < length; sampleIndex++)
            {
                var sample = paramArrayOfshort[sampleIndex];
                int nextIndex = byteIndex + 1;
                array[byteIndex] = (byte)(sample & 0xFF);
                byteIndex = nextIndex + 1;
                array[nextIndex] = (byte)((sample >> 8) & 0xFF);
            }
            file.Write(array);
            dataSize += array.Length;
        }
    }
}
