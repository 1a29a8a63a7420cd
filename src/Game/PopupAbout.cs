/*
 * Popup that plays the BGMain music track when it starts.
 */
using UnityEngine;

namespace Game
{
    public class PopupAbout : AnimationPopup
    {
        void Start()
        {
            TSingleton<SoundManager>.Instance.PlayMusic(SoundType.BGMain, true);
        }
    }
}
