using PhoneBook.Droid.Utility;
using Xunit;

namespace PhoneBook.Tests;

public class OrderControlTests
{
    /// <summary>
    /// A voice note written as 16-bit stereo WAV reads back for the waveform as its first channel,
    /// every frame and nothing of the header.
    /// </summary>
    [Fact]
    public void VoiceNoteReadsBackItsFirstChannel()
    {
        var path = Path.Combine(TestHome.Path, "voice.wav");
        var writer = new PcmWaveWriter(path, 2, 8000, 16);
        writer.WriteSample16(new short[] { 100, 1, -200, 2, 300, 3 });
        writer.Close();

        var reader = new PcmWaveReader(path);
        var samples = reader.Read();
        reader.Close();

        Assert.Equal(new short[] { 100, -200, 300 }, samples);
        Assert.Equal(44 + 12, new FileInfo(path).Length);
    }
}
