// Replacement for the outside script AudioSpectrum (an audio spectrum analyser MonoBehaviour, not
// part of this repository), written from its caller Visualizer: each frame it reads the listener's
// spectrum (AudioListener.GetSpectrumData) into RawSpectrum and reduces it to one level per octave
// band (the loudest bin of the band), with peak levels that fall back slowly and smoothed means.
using UnityEngine;

public class AudioSpectrum : MonoBehaviour
{
    public enum BandType { FourBand, EightBand, TenBand }

    static readonly float[][] s_Centres =
    {
        new[] { 125f, 500, 1000, 2000 },
        new[] { 63f, 125, 500, 1000, 2000, 4000, 6000, 8000 },
        new[] { 31.5f, 63, 125, 250, 500, 1000, 2000, 4000, 8000, 16000 },
    };
    const float BandWidth = 1.414f; // half an octave each side of the centre

    /// <summary>Spectrum length, a power of two.</summary>
    public int numberOfSamples = 1024;
    public BandType bandType = BandType.TenBand;
    /// <summary>How fast a peak level falls back, per second.</summary>
    public float fallSpeed = 0.08f;
    /// <summary>How fast the means follow the levels (higher is faster).</summary>
    public float sensibility = 8f;

    float[] m_Raw, m_Levels, m_Peaks, m_Means;

    public float[] RawSpectrum { get { Allocate(); return m_Raw; } }
    public float[] Levels { get { Allocate(); return m_Levels; } }
    public float[] PeakLevels { get { Allocate(); return m_Peaks; } }
    public float[] MeanLevels { get { Allocate(); return m_Means; } }

    void Allocate()
    {
        int bands = s_Centres[(int)bandType].Length;
        if (m_Raw == null || m_Raw.Length != numberOfSamples)
            m_Raw = new float[numberOfSamples];
        if (m_Levels == null || m_Levels.Length != bands)
        {
            m_Levels = new float[bands];
            m_Peaks = new float[bands];
            m_Means = new float[bands];
        }
    }

    void Awake() { Allocate(); }

    void Update()
    {
        Allocate();
        AudioListener.GetSpectrumData(m_Raw, 0, FFTWindow.BlackmanHarris);
        var centres = s_Centres[(int)bandType];
        float fall = fallSpeed * Time.deltaTime;
        float keep = Mathf.Clamp01(1f - sensibility * Time.deltaTime);
        for (int b = 0; b < centres.Length; b++)
        {
            int lo = Bin(centres[b] / BandWidth), hi = Bin(centres[b] * BandWidth);
            float level = 0;
            for (int i = lo; i <= hi; i++)
                level = Mathf.Max(level, m_Raw[i]);
            m_Levels[b] = level;
            m_Peaks[b] = Mathf.Max(level, m_Peaks[b] - fall);
            m_Means[b] = level + (m_Means[b] - level) * keep;
        }
    }

    /// <summary>The spectrum bin of a frequency: bin i is i * rate / (2 * numberOfSamples) Hz.</summary>
    int Bin(float f)
    {
        int i = (int)(f * 2 * m_Raw.Length / AudioListener.OutputRate);
        return i < 0 ? 0 : i >= m_Raw.Length ? m_Raw.Length - 1 : i;
    }
}
