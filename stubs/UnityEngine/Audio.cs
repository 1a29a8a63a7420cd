// Stand-in for UnityEngine's AudioClip, AudioSource, AudioListener and FFTWindow (Unity engine,
// not available here). No sound is played: clips hold their samples, sources keep their play time
// on the host clock (unscaled), and GetSpectrumData computes the real magnitude spectrum (windowed
// FFT) of the samples playing at that moment, of one source or of the listener's mix.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

    public sealed class AudioClip : Object
    {
        internal float[] m_Data = new float[0];

        AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        /// <summary>Seconds.</summary>
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name, samples = lengthSamples, channels = channels, frequency = frequency,
                m_Data = new float[lengthSamples * channels]
            };
        }

        /// <summary>Interleaved samples written from the given sample frame on.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            if (data == null || start < 0 || start > m_Data.Length)
                return false;
            Array.Copy(data, 0, m_Data, start, Math.Min(data.Length, m_Data.Length - start));
            return true;
        }

        /// <summary>The sample of a channel at a time in seconds; silence outside the clip unless looping.</summary>
        internal float Sample(double time, int channel, bool loop)
        {
            if (samples == 0 || channels == 0)
                return 0;
            long i = (long)Math.Floor(time * frequency);
            if (loop)
                i = ((i % samples) + samples) % samples;
            else if (i < 0 || i >= samples)
                return 0;
            return m_Data[i * channels + channel % channels];
        }
    }

    public class AudioSource : Behaviour
    {
        internal class Shot { public AudioClip clip; public float time; }

        AudioClip m_Clip;
        float m_Time;
        bool m_Playing, m_Paused, m_Seek;
        readonly List<Shot> m_Shots = new List<Shot>();

        static AudioSource() { Host.Frame += (dt, unscaled) => Tick(unscaled); }

        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        /// <summary>Another clip stops the source and rewinds it.</summary>
        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (ReferenceEquals(value, m_Clip))
                    return;
                m_Clip = value;
                m_Playing = m_Paused = m_Seek = false;
                m_Time = 0;
            }
        }

        public bool isPlaying { get { return m_Playing || m_Shots.Count > 0; } }

        /// <summary>Play position in seconds; kept while paused; a time set before Play starts there.</summary>
        public float time
        {
            get { return m_Time; }
            set
            {
                m_Time = m_Clip == null ? 0 : Mathf.Clamp(value, 0, m_Clip.length);
                m_Seek = true;
            }
        }

        bool CanPlay()
        {
            if (isActiveAndEnabled)
                return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        /// <summary>Plays the clip from the start, or from a time set since the last play.</summary>
        public void Play()
        {
            if (m_Clip == null || !CanPlay())
                return;
            if (!m_Seek && (m_Playing || m_Paused))
                m_Time = 0;
            m_Playing = true;
            m_Paused = m_Seek = false;
        }

        public void Pause()
        {
            if (!m_Playing)
                return;
            m_Playing = false;
            m_Paused = true;
        }

        public void UnPause()
        {
            if (!m_Paused)
                return;
            m_Paused = false;
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = m_Paused = m_Seek = false;
            m_Time = 0;
            m_Shots.Clear();
        }

        /// <summary>Plays the clip once over whatever plays, without changing clip or time.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && CanPlay())
                m_Shots.Add(new Shot { clip = clip });
        }

        static void Tick(float dt)
        {
            foreach (var c in Host.Components())
            {
                var s = c as AudioSource;
                if (s != null && s.isPlaying)
                    s.Advance(dt);
            }
        }

        void Advance(float dt)
        {
            if (!isActiveAndEnabled)
            {
                Stop();
                return;
            }
            m_Seek = false;
            if (m_Playing)
            {
                m_Time += dt;
                float len = m_Clip.length;
                if (m_Time >= len)
                {
                    if (loop && len > 0)
                        m_Time %= len;
                    else
                    {
                        m_Playing = false;
                        m_Time = 0;
                    }
                }
            }
            foreach (var shot in m_Shots)
                shot.time += dt;
            m_Shots.RemoveAll(shot => shot.time >= shot.clip.length);
        }

        /// <summary>Adds this source's output around its current time to buf (output rate).</summary>
        internal void Mix(float[] buf, int channel, float gain)
        {
            if (m_Playing)
                Mix(buf, m_Clip, m_Time, loop, channel, gain * volume);
            foreach (var shot in m_Shots)
                Mix(buf, shot.clip, shot.time, false, channel, gain * volume);
        }

        static void Mix(float[] buf, AudioClip clip, float time, bool loop, int channel, float gain)
        {
            int half = buf.Length / 2;
            for (int i = 0; i < buf.Length; i++)
                buf[i] += gain * clip.Sample(time + (double)(i - half) / AudioListener.OutputRate, channel, loop);
        }

        /// <summary>Magnitude spectrum of this source's output (volume applied); zeros when silent.</summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            var buf = Spectrum.Buffer(samples);
            if (buf != null)
            {
                Mix(buf, channel, 1f);
                Spectrum.Compute(buf, samples, window);
            }
        }
    }

    public static class AudioListener
    {
        /// <summary>The output sample rate: spectrum bin i is i * OutputRate / (2 * samples.Length) Hz.</summary>
        internal const int OutputRate = 44100;

        static AudioListener() { Host.Resetting += () => volume = 1f; }

        public static float volume { get; set; } = 1f;

        /// <summary>Magnitude spectrum of the mix of every playing source, times the listener volume.</summary>
        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            var buf = Spectrum.Buffer(samples);
            if (buf == null)
                return;
            foreach (var c in Host.Components())
            {
                var s = c as AudioSource;
                if (s != null && s.isPlaying && s.isActiveAndEnabled)
                    s.Mix(buf, channel, volume);
            }
            Spectrum.Compute(buf, samples, window);
        }
    }

    static class Spectrum
    {
        /// <summary>A zeroed buffer of 2N output samples, or null (error logged) when N is not a power of two.</summary>
        internal static float[] Buffer(float[] samples)
        {
            int n = samples == null ? 0 : samples.Length;
            if (n < 1 || (n & (n - 1)) != 0)
            {
                Debug.LogError("Length of samples must be a power of two");
                return null;
            }
            return new float[2 * n];
        }

        /// <summary>Windows the 2N samples, runs the FFT and writes |X_k| / N for the first N bins.</summary>
        internal static void Compute(float[] buf, float[] samples, FFTWindow window)
        {
            int m = buf.Length, n = samples.Length;
            var re = new double[m];
            var im = new double[m];
            for (int i = 0; i < m; i++)
                re[i] = buf[i] * Window(window, i, m);
            Fft(re, im);
            for (int k = 0; k < n; k++)
                samples[k] = (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) / n);
        }

        static double Window(FFTWindow w, int i, int m)
        {
            double x = 2 * Math.PI * i / (m - 1);
            switch (w)
            {
                case FFTWindow.Triangle: return 1 - Math.Abs((i - (m - 1) / 2.0) / (m / 2.0));
                case FFTWindow.Hamming: return 0.54 - 0.46 * Math.Cos(x);
                case FFTWindow.Hanning: return 0.5 - 0.5 * Math.Cos(x);
                case FFTWindow.Blackman: return 0.42 - 0.5 * Math.Cos(x) + 0.08 * Math.Cos(2 * x);
                case FFTWindow.BlackmanHarris: return 0.35875 - 0.48829 * Math.Cos(x) + 0.14128 * Math.Cos(2 * x) - 0.01168 * Math.Cos(3 * x);
                default: return 1;
            }
        }

        /// <summary>In-place iterative radix-2 FFT; the length is a power of two.</summary>
        static void Fft(double[] re, double[] im)
        {
            int m = re.Length;
            for (int i = 1, j = 0; i < m; i++)
            {
                int bit = m >> 1;
                for (; (j & bit) != 0; bit >>= 1)
                    j ^= bit;
                j ^= bit;
                if (i < j)
                {
                    double t = re[i]; re[i] = re[j]; re[j] = t;
                    t = im[i]; im[i] = im[j]; im[j] = t;
                }
            }
            for (int len = 2; len <= m; len <<= 1)
            {
                double a = -2 * Math.PI / len, wr = Math.Cos(a), wi = Math.Sin(a);
                for (int i = 0; i < m; i += len)
                {
                    double cr = 1, ci = 0;
                    for (int k = 0; k < len / 2; k++)
                    {
                        int p = i + k, q = p + len / 2;
                        double xr = re[q] * cr - im[q] * ci, xi = re[q] * ci + im[q] * cr;
                        re[q] = re[p] - xr; im[q] = im[p] - xi;
                        re[p] += xr; im[p] += xi;
                        double t = cr * wr - ci * wi;
                        ci = cr * wi + ci * wr;
                        cr = t;
                    }
                }
            }
        }
    }
}
