/*
 * Wraps two AudioSources, one for music and one for effects, plus a clip table indexed by
 * SoundType. Setting either volume also saves it to PlayerPrefs, and Awake reads the saved volumes
 * back. PlayMusic by type skips restarting a clip that is already playing, while PlayMusic by clip
 * always restarts it at the given time.
 */
using UnityEngine;

/// <summary>
/// Music and effect sources; their volumes are kept in PlayerPrefs.
/// </summary>
public class SoundManager : TSingleton<SoundManager>
{
    const string KEY_MUSIC_VOLUME = "SfxMusicVolume";
    const string KEY_EFFECT_VOLUME = "SfxEffectVolume";

    [SerializeField]
    protected AudioSource m_SfxMusic;
    [SerializeField]
    protected AudioSource m_SfxEffect;
    /// <summary>
    /// Indexed by SoundType.
    /// </summary>
    [SerializeField]
    protected AudioClip[] m_Clips;

    public AudioSource SfxMusic { get { return m_SfxMusic; } }
    public AudioSource SfxEffect { get { return m_SfxEffect; } }

    public float SfxMusicVolume
    {
        get { return m_SfxMusic.volume; }
        set
        {
            m_SfxMusic.volume = value;
            PlayerPrefs.SetFloat(KEY_MUSIC_VOLUME, value);
        }
    }

    public float SfxEffectVolume
    {
        get { return m_SfxEffect.volume; }
        set
        {
            m_SfxEffect.volume = value;
            PlayerPrefs.SetFloat(KEY_EFFECT_VOLUME, value);
        }
    }

    /// <summary>
    /// Write-only: true pauses the music source and false resumes it; the effect source is not
    /// touched.
    /// </summary>
    public bool Pause
    {
        set
        {
            if (value)
                m_SfxMusic.Pause();
            else
                m_SfxMusic.UnPause();
        }
    }

    public override void Awake()
    {
        base.Awake();
        // With nothing saved the sources keep their set volumes.
        m_SfxMusic.volume = PlayerPrefs.GetFloat(KEY_MUSIC_VOLUME, m_SfxMusic.volume);
        m_SfxEffect.volume = PlayerPrefs.GetFloat(KEY_EFFECT_VOLUME, m_SfxEffect.volume);
    }

    public void PlayOneShot(AudioClip clip)
    {
        m_SfxEffect.PlayOneShot(clip);
    }

    public void PlayOneShot(SoundType type)
    {
        // The enum's integer value is the array index, so m_Clips must be ordered like SoundType.
        PlayOneShot(m_Clips[(int)type]);
    }

    /// <summary>
    /// Keeps playing if that clip already plays, so the menu music goes on across screens.
    /// </summary>
    public void PlayMusic(SoundType type, bool loop)
    {
        var clip = m_Clips[(int)type];
        if (m_SfxMusic.clip == clip && m_SfxMusic.isPlaying)
            return;
        PlayMusic(clip, 0, loop);
    }

    public void PlayMusic(AudioClip clip, float time, bool loop)
    {
        m_SfxMusic.clip = clip;
        m_SfxMusic.loop = loop;
        // The time is set after Play; for example, PlayMusic(clip, 12.5f, false) starts the clip
        // and moves it to 12.5 seconds.
        m_SfxMusic.Play();
        m_SfxMusic.time = time;
    }

    public void SfxMusicStop()
    {
        // Unlike the Pause setter, Stop ends playback; Play then starts the clip over.
        m_SfxMusic.Stop();
    }
}
