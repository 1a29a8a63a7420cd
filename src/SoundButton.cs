/// <summary>
/// Stores a sound on/off setting in PlayerPrefs and applies it as the global AudioListener volume.
/// Start loads it (default 1, meaning on) into the sibling Toggle, and Action saves the toggle's
/// state back.
/// </summary>
public class SoundButton : BaseAnimation
{
    UnityEngine.UI.Toggle m_ToggleSound;
    const string KEY_SOUND = "SettingSound";

    public override void Start()
    {
        base.Start();
        m_ToggleSound = GetComponent<UnityEngine.UI.Toggle>();
        int volume = UnityEngine.PlayerPrefs.GetInt(KEY_SOUND, 1);
        UnityEngine.AudioListener.volume = volume;
        if(m_ToggleSound != null)
        {
            m_ToggleSound.isOn = volume > 0;
        }
    }

    protected override void Action()
    {
        if(m_ToggleSound != null)
        {
            int volume = m_ToggleSound.isOn ? 1 : 0;
            UnityEngine.PlayerPrefs.SetInt(KEY_SOUND, volume);
            UnityEngine.AudioListener.volume = volume;
        }
    }
}
