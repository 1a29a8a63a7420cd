using UnityEngine;

/// <summary>
/// A one-shot effect: Play restarts it, DeActive hides it after a time.
/// </summary>
public class EffectActive : MonoBehaviour
{
    public void Play()
    {
        var anim = GetComponent<Animation>();
        if (anim != null)
        {
            anim.Stop();
            anim.Play();
        }
    }

    public void DeActive(float seconds)
    {
        // A new call replaces a pending one, so a replayed effect gets its full time.
        CancelInvoke("Hide");
        Invoke("Hide", seconds);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
