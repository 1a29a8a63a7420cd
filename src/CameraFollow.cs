/*
 * Moves a camera sideways with a target, never vertically, and keeps a record of the visible world
 * rectangle. A FocusArea rectangle slides only when the target's bounds push past one of its
 * edges. Awake caches the orthographic view size and the starting transform. Init restores that
 * transform, sets the target and the x threshold, and runs one follow step. Each LateUpdate then
 * runs the same step, which positions the camera while the target is at or past AmountX and
 * MaxPosX is below LimitMaxX. Every step ends by recomputing the margin-adjusted view edges that
 * MinPosX to MaxPosY expose.
 */
using UnityEngine;

public class CameraFollow : Follow
{
    [SerializeField]
    float m_MarginLeft = 0.5f;
    [SerializeField]
    float m_MarginRight = -0.5f;
    [SerializeField]
    float m_VerticalOffset;
    [SerializeField]
    float m_VerticalSmoothTime;
    [SerializeField]
    Vector2 m_FocusAreaSize;
    [SerializeField]
    float m_MarginTop;
    [SerializeField]
    float m_MarginBottom;

    /// <summary>
    /// Acts as a dead zone of fixed size: it shifts only by the amount the target overhangs an
    /// edge, so the target can move freely inside it.
    /// </summary>
    struct FocusArea
    {
        public Vector2 centre;
        public Vector2 bottomPos;
        public Vector2 velocity;
        public float left;
        public float right;
        public float top;
        public float bottom;

        /// <summary>
        /// Centres the area horizontally on the target and sets its bottom on the target's bottom.
        /// For example, a centre x of 2, a size of (4,3) and a min.y of 1 give left 0, right 4,
        /// bottom 1 and top 4.
        /// </summary>
        public FocusArea(Bounds targetBounds, Vector2 size)
        {
            left = targetBounds.center.x - size.x / 2;
            right = targetBounds.center.x + size.x / 2;
            bottom = targetBounds.min.y;
            top = targetBounds.min.y + size.y;

            velocity = Vector2.zero;
            centre = new Vector2((left + right) / 2, (top + bottom) / 2);
            bottomPos = new Vector2((left + right) / 2, bottom);
        }
        /// <summary>
        /// Per axis, at most one side is corrected, because of the else-if. For example, with left
        /// 0 and right 4, a target max.x of 5 gives shiftx 1, so the edges become 1 and 5; a target
        /// lying fully inside gives a shift of 0.
        /// </summary>
        public void Update(Bounds targetBounds)
        {
            float shiftx = 0;
            if (targetBounds.min.x < left)
            {
                shiftx = targetBounds.min.x - left;
            }
            else if (targetBounds.max.x > right)
            {
                shiftx = targetBounds.max.x - right;
            }
            left += shiftx;
            right += shiftx;

            float shifty = 0;
            if (targetBounds.min.y < bottom)
            {
                shifty = targetBounds.min.y - bottom;
            }
            else if (targetBounds.max.y > top)
            {
                shifty = targetBounds.max.y - top;
            }
            top += shifty;
            bottom += shifty;

            centre = new Vector2((left + right) / 2, (top + bottom) / 2);
            bottomPos = new Vector2((left + right) / 2, bottom);
            // Holds this call's shift in world units, not a per-second rate.
            velocity = new Vector2(shiftx, shifty);
        }
    }

    /// <summary>
    /// Once MaxPosX reaches this value, OnUpdateFollow stops moving the camera horizontally.
    /// </summary>
    public float LimitMaxX { get; set; }
    public Vector3 Pos { get { return transform.position; } }

    FocusArea m_FocusArea;
    float m_SmoothVelocityY;
    float m_LimitBottomY;
    float m_MinPosX;
    float m_MaxPosX;
    float m_MinPosY;
    float m_MaxPosY;
    float m_WidthCamera;
    float m_HeightCamera;
    Camera m_Camera;
    Transform m_CacheTransf;
    Character m_Character;
    Vector3 m_InitPosValue;
    Vector3 m_InitRotateValue;
    Vector3 m_InitScaleValue;


    /// <summary>
    /// Puts back the transform cached in Awake, so a replay starts from the same camera pose. Awake
    /// must therefore have run first.
    /// </summary>
    public void Init(Transform target, float amountX)
    {
        Target = target;
        transform.position = m_InitPosValue;
        transform.eulerAngles = m_InitRotateValue;
        transform.localScale = m_InitScaleValue;
        AmountX = amountX;
        OnUpdateFollow();
    }

    /// <summary>
    /// The target must carry a Character, whose Bounds feed the focus area. The area is built only
    /// when no target was set before; later targets keep the existing area, which Update then drags
    /// toward them.
    /// </summary>
    public override Transform Target
    {
        get
        {
            return m_Target;
        }
        set
        {
            m_Character = value.GetComponent<Character>();

            if (m_Target == null)
            {
                m_FocusArea = new FocusArea(m_Character.Bounds, m_FocusAreaSize);
            }

            m_Target = value;

        }
    }

    public bool FixedAxisY { get; set; }

    public float MinPosX
    {
        get { return m_MinPosX; }
    }
    public float MaxPosX
    {
        get { return m_MaxPosX; }
    }
    public float MinPosY
    {
        get { return m_MinPosY; }
    }
    public float MaxPosY
    {
        get { return m_MaxPosY; }
    }

    void Awake()
    {
        m_Camera = GetComponent<Camera>();
        m_CacheTransf = transform;
        // orthographicSize is half the view height. For example, a size of 5 and an aspect of 16/9
        // give a height of 10 and a width of about 17.78.
        m_HeightCamera = 2 * m_Camera.orthographicSize;
        m_WidthCamera = m_HeightCamera * m_Camera.aspect;
        // Used by ClampPosBottom as the lowest allowed y.
        m_LimitBottomY = m_CacheTransf.position.y;

        m_InitPosValue = m_CacheTransf.position;
        m_InitRotateValue = m_CacheTransf.eulerAngles;
        m_InitScaleValue = m_CacheTransf.localScale;

        UpdateMinMaxPos();
    }

    /// <summary>
    /// Recomputes the view edges around the current camera position, inset by the margins; a
    /// negative margin pushes the edge outward. For example, with x 0, width 17.78, m_MarginLeft
    /// 0.5 and m_MarginRight -0.5, MinPosX is about -8.39 and MaxPosX about 9.39.
    /// </summary>
    public void UpdateMinMaxPos()
    {
        var x = m_CacheTransf.position.x;
        var y = m_CacheTransf.position.y;
        m_MinPosX = x - m_WidthCamera / 2 + m_MarginLeft;
        m_MaxPosX = x + m_WidthCamera / 2 - m_MarginRight;
        m_MinPosY = y - m_HeightCamera / 2 + m_MarginBottom;
        m_MaxPosY = y + m_HeightCamera / 2 - m_MarginTop;
    }

    float ClampPosBottom(float y)
    {
        // int.MaxValue serves only as an upper bound that never binds.
        return Mathf.Clamp(y, m_LimitBottomY, int.MaxValue);
    }

    /// <summary>
    /// Also called directly by Init, so one step runs before the first frame.
    /// </summary>
    public void OnUpdateFollow()
    {
        if (m_Target != null)
        {
            m_FocusArea.Update(m_Character.Bounds);

            if (m_Target.position.x >= AmountX)
            {

                Vector3 targetPos = m_Target.position + m_OffsetPos;

                // While the right view edge is short of LimitMaxX, x tracks the target plus the
                // offset plus |AmountX|. Otherwise the camera keeps its current x.
                if (MaxPosX < LimitMaxX)
                {
                    targetPos.x += Mathf.Abs(AmountX);
                }
                else
                {
                    targetPos.x = transform.position.x;
                }
                // Its y and x are overwritten on the next two lines, so the camera height comes
                // from m_OffsetPos.y and x from targetPos.
                Vector2 bottomPos = m_FocusArea.bottomPos + Vector2.up * m_VerticalOffset;
                bottomPos.y = m_OffsetPos.y;
                bottomPos.x = targetPos.x;

                // Depth is forced to -10 whatever m_OffsetPos.z holds.
                m_CacheTransf.position = (Vector3)bottomPos + Vector3.forward * -10;

            }
        }
        // Runs even without a target, so the Min/Max values always match the current position.
        UpdateMinMaxPos();
    }

    void LateUpdate()
    {
        OnUpdateFollow();
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 0, 0.5f);
        // Draws the focus area in the editor as a translucent red box.
        Gizmos.DrawCube(m_FocusArea.centre, m_FocusAreaSize);
    }
}
