// Stand-in for Unity's AudioClip: interleaved float samples with channel count and rate.
// Clips from PCM .wav files hold their samples; other sound files (.mp3/.ogg) are not decoded
// and hold none.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] data;

        AudioClip(string name, int samples, int channels, int frequency)
        {
            this.name = name;
            this.samples = samples;
            this.channels = channels;
            this.frequency = frequency;
            data = new float[samples * channels];
        }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        /// <summary>
        /// The stream flag is ignored here and every clip holds its samples in memory, whereas in
        /// Unity it asks for a streamed clip.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip(name, lengthSamples, channels, frequency);
        }

        // Fills data from sample offsetSamples on (data.Length values, channels interleaved).
        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            int n = Math.Max(0, Math.Min(data.Length, this.data.Length - start));
            Array.Copy(this.data, start, data, 0, n);
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            int n = Math.Max(0, Math.Min(data.Length, this.data.Length - start));
            Array.Copy(data, 0, this.data, start, n);
            return true;
        }

        internal static AudioClip FromFile(string path)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            byte[] b = File.ReadAllBytes(path);
            if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE")
            {
                return new AudioClip(name, 0, 1, 44100);
            }
            int channels = 1, rate = 44100, bitsPer = 16;
            for (int at = 12; at + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, at, 4);
                int size = BitConverter.ToInt32(b, at + 4);
                int body = at + 8;
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(b, body + 2);
                    rate = BitConverter.ToInt32(b, body + 4);
                    bitsPer = BitConverter.ToInt16(b, body + 14);
                }
                else if (id == "data")
                {
                    int bytesPer = bitsPer / 8;
                    int count = Math.Min(size, b.Length - body) / (bytesPer * channels);
                    AudioClip clip = new AudioClip(name, count, channels, rate);
                    for (int i = 0; i < count * channels; i++)
                    {
                        int p = body + i * bytesPer;
                        // Samples wider than one byte are read as their top two bytes taken as a
                        // signed 16-bit value, so 24-bit samples keep only their high 16 bits: at
                        // p the bytes read are p + 1 and p + 2.
                        clip.data[i] = bytesPer == 1 ? (b[p] - 128) / 128f : BitConverter.ToInt16(b, p + bytesPer - 2) / 32768f;
                    }
                    return clip;
                }
                at = body + size + (size & 1);
            }
            return new AudioClip(name, 0, channels, rate);
        }
    }
}
