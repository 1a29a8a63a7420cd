/*
 * Event identifiers sit in the Observer namespace with explicit numbers, so each name keeps its
 * value even if members are reordered.
 */
namespace Observer
{
    public enum EventID
    {
        None = 0,
        StartGame = 1,
        GameOver = 2,
        GamePause = 3,
        GameResume = 4,
        GameFinish = 5,
        EffectJump = 6,
        SelectCharacter = 7,
        SelectLevel = 8,
        TouchFade = 9,
        TapToStart = 10,
        UpdateInfoUI = 11,
        DisableNextLevel = 12,
        CallbackVideoFinished = 13,
        SwitchCameraMode = 14 
    }
}
