/*
 * Reads a whole WAV file into memory and returns sample values from its data chunk. The data chunk
 * is found by looking for its tag at four-byte steps from the file start, and each four-byte group
 * after it gives one short.
 */
using System;
using Java.IO;

namespace PhoneBook.Droid.Utility
{
    public class PcmWaveReader
    {
        private RandomAccessFile file;

        public PcmWaveReader(string name)
        {
            file = new RandomAccessFile(name, "r");
        }

        private int FindDataOffset(byte[] array)
        {
            // The steps of four match the four-byte alignment of chunk tags. The returned offset
            // skips the tag and its four-byte size field, and a file without the tag throws.
            for (int i = 0; i < array.Length; i += 4)
            {
                byte b1 = array[i];
                byte b2 = array[i + 1];
                byte b3 = array[i + 2];
                byte b4 = array[i + 3];

                if (b1 == 'd' && b2 == 'a' && b3 == 't' && b4 == 'a')
                    return i + 8;
            }

            throw new Exception("Data section not found");
        }

        public short[] Read()
        {
            byte[] bytes = new byte[file.Length()];
            file.ReadFully(bytes, 0, bytes.Length);

            int dataOffset = FindDataOffset(bytes);

            short[] array = new short[(file.Length() - dataOffset) / 4];
            int shortIndex = 0;

            for (int i = dataOffset; i + 4 <= bytes.Length; i += 4)
            {
                var bytesOfOneShort = new byte[]{
                bytes[i], bytes[i + 1],
                bytes[i + 2], bytes[i + 3]
            };

                // Only the first two bytes of each four-byte group are converted.
                array[shortIndex] = BitConverter.ToInt16(bytesOfOneShort);
                shortIndex++;
            }

            return array;
        }

        public void Close()
        {
            file.Close();
        }
    }
}
