/*
 * Binds a volume slider to the effects channel. init shows the current effect volume, and each
 * slider change stores the new value.
 */
using UnityEngine;

public class EffectSoundSlider : SoundSliderBase
{
    protected override void init()
    {
        base.init();
        mSlider.value = TSingleton<SoundManager>.Instance.SfxEffect.volume;
    }

    protected override void setSliderValue(float value)
    {

        base.setSliderValue(value);
        TSingleton<SoundManager>.Instance.SfxEffectVolume = value;
    }
}
