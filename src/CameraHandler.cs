using UnityEngine;

/// <summary>
/// Turns the camera for a corner mode: BottomLeft as set up, BottomRight mirrored in x, TopLeft
/// mirrored in y, TopRight both.
/// </summary>
public class CameraHandler : MonoBehaviour
{
    [SerializeField]
    protected Transform m_Camera;

    /// <summary>Indexed by CameraMode.</summary>
    protected static readonly Vector3[] m_Angles =
    {
        new Vector3(0, 0, 0), new Vector3(0, 180, 0), new Vector3(180, 0, 0), new Vector3(180, 180, 0)
    };

    public CameraMode Mode { get; private set; }

    public void Switch(CameraMode mode)
    {
        Mode = mode;
        m_Camera.eulerAngles = m_Angles[(int)mode];
    }
}
