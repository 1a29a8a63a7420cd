/// <summary>
/// The last save point passed: where a revived run starts, as which character, from which music
/// time and in which camera mode.
/// </summary>
[System.Serializable]
public class CheckPointInfo
{
    public int Id;
    public bool IsSavePoint;
    public Character Player;
    public float TimeSound;
    public CameraMode CameraMode;

    /// <summary>Back to the start of the level.</summary>
    public void OnReset()
    {
        Id = 0;
        IsSavePoint = false;
        Player = null;
        TimeSound = 0;
        CameraMode = CameraMode.CornerBottomLeft;
    }
}
