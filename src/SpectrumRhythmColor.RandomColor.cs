using UnityEngine;

public partial class SpectrumRhythmColor
{
    /// <summary>
    /// A random colour between minColor and maxColor while the spectrum holds sound; in silence
    /// the colour stays.
    /// </summary>
    void RandomColor(ref Color color)
    {
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i] > 0)
            {
                color = Color.Lerp(minColor, maxColor, Random.value);
                return;
            }
        }
    }
}
