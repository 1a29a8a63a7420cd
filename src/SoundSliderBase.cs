/*
 * Base for sliders bound to a setting. Awake finds the Slider, subscribes setSliderValue to its
 * changes, then calls init so subclasses can load the stored value. OnDestroy removes the
 * subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundSliderBase : MonoBehaviour
{
    protected Slider mSlider;
    public void Awake()
    {
        if (mSlider == null)
        {
            mSlider = GetComponent<Slider>();
        }

        mSlider.onValueChanged.AddListener(setSliderValue);
        init();
    }

    protected virtual void init()
    {

    }

    public void OnDestroy()
    {
        mSlider.onValueChanged.RemoveListener(setSliderValue);
    }

    protected virtual void setSliderValue(float value)
    {
        if (mSlider == null)
        {
            return;
        }

        mSlider.value = value;
    }
}
