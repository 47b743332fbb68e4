/*
 * Provides test media built in memory, WAV files with any format header and a fixed PNG, plus
 * fresh uniquely named temporary folders.
 */
using System;
using System.IO;
using System.Text;

namespace LethalLegends.Tests
{
    /// <summary>Test data: small WAV files and a 1x1 PNG.</summary>
    public static class Media
    {
        public static readonly byte[] Png1x1 = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");

        /// <summary>A RIFF/WAVE file with the given format tag, channels, bits and frames of silence.</summary>
        public static byte[] Wav(int format = 1, int channels = 1, int bits = 16, int frames = 441, int rate = 44100)
        {
            // With the defaults, 441 frames × 1 channel × 16 bits / 8 gives 882 bytes of sample
            // data.
            int dataSize = frames * channels * bits / 8;
            using var stream = new MemoryStream();
            using var w = new BinaryWriter(stream);
            w.Write(Encoding.ASCII.GetBytes("RIFF"));
            // The RIFF size covers all that follows it: "WAVE" (4), the fmt chunk header and body
            // (8 + 16) and the data header (8), which is 36 plus the data.
            w.Write(36 + dataSize);
            w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16);
            w.Write((short)format);
            w.Write((short)channels);
            w.Write(rate);
            // The byte rate by default is 44100 × 1 × 16 / 8 = 88200, followed by the block align,
            // the bytes in one frame.
            w.Write(rate * channels * bits / 8);
            w.Write((short)(channels * bits / 8));
            w.Write((short)bits);
            w.Write(Encoding.ASCII.GetBytes("data"));
            w.Write(dataSize);
            w.Write(new byte[dataSize]);
            w.Flush();
            return stream.ToArray();
        }

        public static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "lethal-legends-media-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
