// Part of the service stand-in (stubs/ServiceStandIn), which stands in for the vendor's remote service: the sound it renders and edits.
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ServiceStandIn
{
    /// <summary>
    /// Sound and pictures computed from text: 16 kHz 16-bit mono WAV, one tone per character whose pitch follows
    /// the character code and the voice and whose length follows the speed; icons are one-colour bitmaps.
    /// </summary>
    public static class Audio
    {
        const int Rate = 16000;

        /// <summary>
        /// Marks are not voiced: [0.5秒] is that much silence, and a reading mark [行=hang2] voices its character, or
        /// the same character just before it, at the pitch of the reading. characters counts the voiced characters.
        /// </summary>
        public static byte[] Render(string text, double speed, string voice, out int characters)
        {
            int n = (int)(Rate * 0.2 / Math.Max(0.25, 1 + speed / 4)), last = -1;
            double pitch = 0.8 + Code(voice) % 41 / 100.0;
            List<short> pcm = new List<short>();
            characters = 0;
            foreach (Match m in Regex.Matches(text, @"(?s)\[(\d+(?:\.\d+)?)秒\]|\[(.)=([^\[\]=]+)\]|."))
            {
                if (m.Groups[1].Success)
                {
                    pcm.AddRange(new short[(int)(Rate * double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture))]);
                    last = -1;
                    continue;
                }
                char c = m.Groups[2].Success ? m.Groups[2].Value[0] : m.Value[0];
                if (m.Groups[3].Success && last >= 0 && text[m.Index - 1] == c)
                {
                    pcm.RemoveRange(last, n);
                    characters--;
                }
                last = m.Groups[3].Success ? -1 : pcm.Count;
                characters++;
                double frequency = pitch * (200 + (m.Groups[3].Success ? Code(m.Groups[3].Value) : c) % 50 * 12);
                for (int j = 0; j < n; j++) pcm.Add((short)(6000 * Math.Sin(2 * Math.PI * frequency * j / Rate)));
            }
            return Wav(pcm.ToArray());
        }

        /// <summary>
        /// Joins the sound of WAV files; other files (such as uploaded mp3) are joined byte for byte.
        /// </summary>
        public static byte[] Join(IEnumerable<byte[]> parts)
        {
            List<short[]> sound = parts.Select(x => Samples(x, out _, out _)).ToList();
            return sound.All(x => x != null) ? Wav(sound.SelectMany(x => x).ToArray()) : parts.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// The media tools on 16-bit PCM WAV: cut (workType 4), volume (1), splice (7) and background music (6), the
        /// second file being bgmurl. Null for other work types and other files, which the service passes through.
        /// </summary>
        public static byte[] Edit(JToken p, byte[] file, byte[] second)
        {
            short[] a = Samples(file, out int rate, out int channels), b = Samples(second, out int rate2, out int channels2);
            if (a == null || second != null && (b == null || rate2 != rate || channels2 != channels)) return null;
            int At(string key, double unit) => (int)((double?)p[key] * unit * rate ?? 0) * channels;
            switch ((int?)p["workType"])
            {
                case 4:
                    int start = Math.Min(a.Length, Math.Max(0, At("startTime", 0.001)));
                    return Wav(a.Skip(start).Take(At("endTime", 0.001) - start).ToArray(), rate, channels);
                case 1: return Wav(a.Select(x => Clip(x * (double)p["volume"])).ToArray(), rate, channels);
                case 7: return Wav(a.Concat(new short[Math.Max(0, At("delay", 1))]).Concat(b).ToArray(), rate, channels);
                case 6:
                    int offset = At("beforeTextTime", 0.001);
                    return Wav(Enumerable.Range(0, Math.Max(0, At("musicSeconds", 0.001))).Select(i => Clip((b.Length == 0 ? 0 : b[i % b.Length] * (double)p["bgmVolume"])
                        + (i >= offset && i - offset < a.Length ? a[i - offset] * (double)p["volume"] : 0))).ToArray(), rate, channels);
                default: return null;
            }
        }

        /// <summary>
        /// The samples of a 16-bit PCM WAV file, with the rate and channels of its own header; null for other files.
        /// </summary>
        static short[] Samples(byte[] wav, out int rate, out int channels)
        {
            rate = channels = 0;
            if (wav == null || wav.Length < 12 || Encoding.ASCII.GetString(wav, 0, 4) != "RIFF") return null;
            short[] samples = null;
            bool pcm16 = false;
            for (int p = 12; p + 8 <= wav.Length; p += 8 + BitConverter.ToInt32(wav, p + 4))
            {
                string id = Encoding.ASCII.GetString(wav, p, 4);
                if (id == "fmt ")
                {
                    pcm16 = BitConverter.ToInt16(wav, p + 8) == 1 && BitConverter.ToInt16(wav, p + 22) == 16;
                    channels = BitConverter.ToInt16(wav, p + 10);
                    rate = BitConverter.ToInt32(wav, p + 12);
                }
                else if (id == "data")
                {
                    samples = new short[Math.Min(BitConverter.ToInt32(wav, p + 4), wav.Length - p - 8) / 2];
                    Buffer.BlockCopy(wav, p + 8, samples, 0, samples.Length * 2);
                }
            }
            return pcm16 ? samples : null;
        }

        static byte[] Wav(short[] samples, int rate = Rate, int channels = 1)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + samples.Length * 2); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16); w.Write((short)1); w.Write((short)channels); w.Write(rate); w.Write(rate * channels * 2); w.Write((short)(channels * 2)); w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data")); w.Write(samples.Length * 2);
            foreach (short v in samples) w.Write(v);
            return ms.ToArray();
        }

        static short Clip(double v) => (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, v));

        static int Code(string text) => text.Aggregate(7, (h, c) => h * 31 + c) & 0x7fffffff;

        public static byte[] Icon(string text)
        {
            int colour = Code(text);
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("BM")); w.Write(54 + 32 * 32 * 3); w.Write(0); w.Write(54);
            w.Write(40); w.Write(32); w.Write(32); w.Write((short)1); w.Write((short)24); w.Write(0); w.Write(32 * 32 * 3); w.Write(2835); w.Write(2835); w.Write(0); w.Write(0);
            for (int i = 0; i < 32 * 32; i++) { w.Write((byte)colour); w.Write((byte)(colour >> 8)); w.Write((byte)(colour >> 16)); }
            return ms.ToArray();
        }
    }
}
