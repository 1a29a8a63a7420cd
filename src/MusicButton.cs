/*
 * Toggle button for music. Start turns the toggle on when music volume is above zero, and each
 * click sets music volume to 0.5 when the toggle is on and to 0 when it is off.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MusicButton : BaseAnimation
{
    private Toggle m_ToggleSound;

    public override void Start()
    {
        base.Start();

        m_ToggleSound = GetComponent<Toggle>();
        float v = TSingleton<SoundManager>.Instance.SfxMusicVolume;
        if (m_ToggleSound != null)
        {
            m_ToggleSound.isOn = (v > 0);
        }
    }

    protected override void Action()
    {
        if (m_ToggleSound != null)
        {
            float v = m_ToggleSound.isOn ? 0.5f : 0;
            TSingleton<SoundManager>.Instance.SfxMusicVolume = v;
        }
    }
}
