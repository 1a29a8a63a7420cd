using UnityEngine;

/// <summary>Background layers: scrolling together, each at its own speed, sprites from the theme.</summary>
public class BgHandler : MonoBehaviour
{
    [SerializeField]
    protected ScrollingRepeat[] m_Layers;

    public bool IsScrolling
    {
        get { return m_Layers[0].IsScrolling; }
        set
        {
            for (int i = 0; i < m_Layers.Length; i++)
                m_Layers[i].IsScrolling = value;
        }
    }

    /// <summary>Layer i shows the theme's background i.</summary>
    public ThemeData Theme
    {
        set
        {
            for (int i = 0; i < m_Layers.Length; i++)
                m_Layers[i].SetImage(value.Backgrounds[i]);
        }
    }

    protected void Awake()
    {
        float[] speeds = { GameConfig.BgSpeedLayer1, GameConfig.BgSpeedLayer2, GameConfig.BgSpeedLayer3 };
        for (int i = 0; i < m_Layers.Length; i++)
            m_Layers[i].speed = speeds[i];
    }
}
