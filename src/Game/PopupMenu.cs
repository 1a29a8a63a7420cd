/*
 * Adds nothing to DotweenPopup; all its behaviour comes from the base class.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class PopupMenu : DotweenPopup
    {
    }
}
