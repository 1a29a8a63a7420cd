/*
 * Every frame, scales each child's height to one band of the AudioSource's spectrum, so child i
 * follows band i like a bar visualiser.
 */
using UnityEngine;

public class SpectrumRhythm : MonoBehaviour
{
	private AudioSource m_Source;
	private Transform[] transforms;
	private int count;
	/// <summary>
	/// GetSpectrumData needs a power-of-two length of at least 64.
	/// </summary>
	private float[] data = new float[64];
	private int maxScale = 2;
	private float factor = 100f;
	void Start()
	{
		m_Source = GetComponent<AudioSource>();
		count = transform.childCount;
		transforms = new Transform[count];
		for(int i = 0; i < count; i++)
		{
			transforms[i] = transform.GetChild(i);
		}
	}
	System.Collections.IEnumerator IEProcessScale()
    {
        for(int i = 0; i < count; i++)
        {
			var scale = transforms[i].localScale;
			scale.y = data[i] * factor;
			if(scale.y > maxScale)
				scale.y = maxScale;
			transforms[i].localScale = scale;
			yield return null;
        }
    }
	void Update()
	{
		m_Source.GetSpectrumData(data, 0, FFTWindow.Hamming);
		for(int i = 0; i < count; i++)
		{
			var scale = transforms[i].localScale;
			// Each band is multiplied by 100 and capped at 2: a value of 0.015 gives height 1.5,
			// while 0.05 would give 5 and is clamped to 2.
			scale.y = data[i] * factor;
			if(scale.y > maxScale)
				scale.y = maxScale;
			transforms[i].localScale = scale;
		}
	}
}
