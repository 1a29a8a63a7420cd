/*
 * Binds a volume slider to the music channel. init shows the current music volume, and each slider
 * change writes the new value back.
 */
using UnityEngine;

public class AudioSoundSlider : SoundSliderBase
{
    protected override void init()
    {
        base.init();
        mSlider.value = TSingleton<SoundManager>.Instance.SfxMusic.volume;
    }

    protected override void setSliderValue(float value)
    {
        base.setSliderValue(value);
        TSingleton<SoundManager>.Instance.SfxMusicVolume = value;
    }
}
