/*
 * Adds nothing to DotweenPopup; all its behaviour comes from the base class.
 */
using UnityEngine;

namespace Game
{
    public class PopupMessage : DotweenPopup
    {
    }
}
