using UnityEngine.EventSystems;

/// <summary>Shown over a paused revive; a tap hides it and resumes the game.</summary>
public class TapToStartHandler : Game.DotweenPopup, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        // The object stays active while hidden, so a tap then does nothing.
        if (IsHided)
            return;
        Hide();
        Game.SingletonStatic<GameController>.Instance.ResumeGame();
    }
}
