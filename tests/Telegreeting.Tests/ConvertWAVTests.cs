/*
 * Tests ConvertWAV on real files in the temp folder. One test builds a tone, converts it, and
 * checks the WAV header and the duration; the other checks the failure values for a missing input.
 */
using System;
using System.IO;
using System.Text;
using Telegreeting.Utils;
using Xunit;

namespace Telegreeting.Tests
{
    public class ConvertWAVTests
    {
        private static string TempFile(string name)
        {
            // The GUID prefix stops runs from colliding on the same temp name.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + name);
        }

        [Fact]
        public void ConvertsToneTo8kHzMonoAndReadsItsLength()
        {
            string tone = TempFile("tone.wav");
            string output = TempFile("out.wav");
            try
            {
                // The one-argument form takes a whole argument string; zero means success.
                Assert.Equal(0, ConvertWAV.ConvertTowav(string.Format("-f lavfi -i \"sine=frequency=440:sample_rate=44100:duration=2\" -ac 2 -y \"{0}\"", tone)));
                Assert.Equal(0, ConvertWAV.ConvertTowav(tone, output));

                byte[] header = File.ReadAllBytes(output);
                // In the WAV header, bytes 12-15 hold the fmt chunk id, offset 22 the channel
                // count (1 means mono) and offset 24 the sample rate.
                Assert.Equal("fmt ", Encoding.ASCII.GetString(header, 12, 4));
                Assert.Equal(1, BitConverter.ToInt16(header, 22));
                Assert.Equal(8000, BitConverter.ToInt32(header, 24));
                Assert.Equal("00:00:02", ConvertWAV.AVDuration(output));
            }
            finally
            {
                File.Delete(tone);
                File.Delete(output);
            }
        }

        [Fact]
        public void MissingInputFails()
        {
            string missing = TempFile("missing.wav");
            string output = TempFile("out.wav");
            // A missing input gives -1 and an empty duration, and leaves no output file.
            Assert.Equal(-1, ConvertWAV.ConvertTowav(missing, output));
            Assert.Equal("", ConvertWAV.AVDuration(missing));
            Assert.False(File.Exists(output));
        }
    }
}
