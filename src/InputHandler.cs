using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>The input area: a tap, unless locked, makes the current runner act.</summary>
public class InputHandler : MonoBehaviour, IPointerDownHandler
{
    public bool TouchLocked { get; set; }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!TouchLocked)
            Game.SingletonStatic<GameController>.Instance.Players.Main.OnTap();
    }
}
