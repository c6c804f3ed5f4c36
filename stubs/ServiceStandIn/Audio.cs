using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ServiceStandIn
{
    /// <summary>
    /// Sound and pictures computed from text: 16 kHz 16-bit mono WAV, one tone per character whose pitch follows
    /// the character code and whose length follows the speed; icons are one-colour bitmaps.
    /// </summary>
    public static class Audio
    {
        const int Rate = 16000;

        public static byte[] Render(string text, double speed)
        {
            int n = (int)(Rate * 0.2 / Math.Max(0.25, 1 + speed / 4));
            byte[] pcm = new byte[text.Length * n * 2];
            for (int i = 0; i < text.Length; i++)
            {
                double frequency = 200 + text[i] % 50 * 12;
                for (int j = 0; j < n; j++)
                {
                    short v = (short)(6000 * Math.Sin(2 * Math.PI * frequency * j / Rate));
                    pcm[(i * n + j) * 2] = (byte)v;
                    pcm[(i * n + j) * 2 + 1] = (byte)(v >> 8);
                }
            }
            return Wav(pcm);
        }

        /// <summary>
        /// Joins the sound of WAV files; other files (such as uploaded mp3) are joined byte for byte.
        /// </summary>
        public static byte[] Join(IEnumerable<byte[]> parts)
        {
            List<byte[]> pcm = parts.Select(Pcm).ToList();
            return pcm.All(x => x != null) ? Wav(pcm.SelectMany(x => x).ToArray()) : parts.SelectMany(x => x).ToArray();
        }

        static byte[] Pcm(byte[] wav)
        {
            if (wav.Length < 12 || Encoding.ASCII.GetString(wav, 0, 4) != "RIFF") return null;
            for (int p = 12; p + 8 <= wav.Length; p += 8 + BitConverter.ToInt32(wav, p + 4))
            {
                if (Encoding.ASCII.GetString(wav, p, 4) == "data") return wav.Skip(p + 8).Take(BitConverter.ToInt32(wav, p + 4)).ToArray();
            }
            return null;
        }

        static byte[] Wav(byte[] pcm)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + pcm.Length); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(Rate); w.Write(Rate * 2); w.Write((short)2); w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data")); w.Write(pcm.Length); w.Write(pcm);
            return ms.ToArray();
        }

        public static byte[] Icon(string text)
        {
            int colour = text.Aggregate(7, (h, c) => h * 31 + c);
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("BM")); w.Write(54 + 32 * 32 * 3); w.Write(0); w.Write(54);
            w.Write(40); w.Write(32); w.Write(32); w.Write((short)1); w.Write((short)24); w.Write(0); w.Write(32 * 32 * 3); w.Write(2835); w.Write(2835); w.Write(0); w.Write(0);
            for (int i = 0; i < 32 * 32; i++) { w.Write((byte)colour); w.Write((byte)(colour >> 8)); w.Write((byte)(colour >> 16)); }
            return ms.ToArray();
        }
    }
}
