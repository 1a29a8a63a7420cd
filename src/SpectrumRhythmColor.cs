/*
 * Each frame samples 256 spectrum bands from the AudioSource on the same object. It then passes
 * the renderer's material color through RandomColor by reference and assigns the result back.
 */
using UnityEngine;

public partial class SpectrumRhythmColor : MonoBehaviour
{
    public Color minColor;
    public Color maxColor;
    public Renderer render;
    private AudioSource m_Source;
	private float[] data = new float[256];
	void Start()
	{
		m_Source = GetComponent<AudioSource>();
	}
    void Update()
    {
        m_Source.GetSpectrumData(data, 0, FFTWindow.Hamming);
        var color = render.material.color;
        RandomColor(ref color);
        render.material.color = color;
    }
}
