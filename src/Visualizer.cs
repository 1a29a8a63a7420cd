/*
 * Scales child transforms each frame from an AudioSpectrum. The bars under m_Bar use realtime,
 * peak or mean levels, as chosen by m_BarType. The bars under m_BarForeGround follow the raw
 * spectrum. Start caches the transforms and the bar count, and Update writes their local scales.
 */
using UnityEngine;

public class Visualizer : MonoBehaviour
{
    [SerializeField]
    protected BarType m_BarType;
    [SerializeField]
    AudioSpectrum m_Spectrum;
    [SerializeField]
    protected Transform m_Bar;
    [SerializeField]
    protected GameObject m_PrefabBar;
    [SerializeField]
    float m_MinY = 0f;
    [SerializeField]
    private float m_MaxY;
    protected int m_BarCount;
    protected Transform[] m_Bars;
    protected float m_SizeBar;
    protected float m_Space = .1f;

    [SerializeField]
    protected Transform m_BarForeGround;
    protected Transform[] m_BarsForeGround;
    
    void Start ()
    {
        // Bar count follows the spectrum's level count, so m_Bar needs at least that many child
        // transforms.
        m_BarCount = m_Spectrum.Levels.Length;
        Debug.Log("m_BarCount: " + m_BarCount);
        m_Bars = m_Bar.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren includes the root itself at index 0, so the bars start at 1.
        m_BarsForeGround = m_BarForeGround.GetComponentsInChildren<Transform>();
    }
    
    void Update()
    {
        for (int i = 0; i < m_BarCount; i++)
        {
            float level = 0;
            // A BarType outside these three cases leaves level at 0, so the bar stays at the 0.5
            // minimum.
            switch (m_BarType)
            {
                case BarType.Realtime:
                    level = m_Spectrum.Levels[i];
                    break;

                case BarType.PeakLevel:
                    level = m_Spectrum.PeakLevels[i];
                    break;

                case BarType.MeanLevel:
                    level = m_Spectrum.MeanLevels[i];
                    break;
            }
            Vector3 localScale = m_Bars[i + 1].localScale;
            // The level is multiplied by 20 and clamped to at least 0.5 on both axes. For example,
            // 0.01 gives 0.2, which is raised to 0.5, while 0.1 gives 2.
            localScale.y = level * 20;
            localScale.x = level * 20;
            localScale.x = Mathf.Clamp(localScale.x, 0.5f, int.MaxValue);
            localScale.y = Mathf.Clamp(localScale.y, 0.5f, int.MaxValue);
            m_Bars[i + 1].localScale = localScale;
        }

        // Draw the foreground
        for (int i = 1; i < m_BarsForeGround.Length; i++)
        {
            float[] spectrum = m_Spectrum.RawSpectrum;
            Vector3 localScale = m_BarsForeGround[i].localScale;
            // Foreground child i reads spectrum index i, so RawSpectrum needs at least as many
            // entries as there are transforms under m_BarForeGround. Height is clamped between 0.5
            // and 2.
            localScale.y = spectrum[i] * 20;
            localScale.y = Mathf.Clamp(localScale.y, 0.5f, 2f);
            m_BarsForeGround[i].localScale = localScale;
        }
    }

    public enum BarType
    {
        Realtime = 0,
        PeakLevel = 1,
        MeanLevel = 2
    }
}
