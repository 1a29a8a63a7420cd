/*
 * Adds nothing to AnimationPopup; all its behaviour comes from the base class.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class PopupSetting : AnimationPopup
    {
    }
}
