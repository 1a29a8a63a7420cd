/*
 * Moves this object along x behind a target once the target reaches AmountX. Height and depth stay
 * at the values captured in Start.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{


    [SerializeField]
    protected Transform m_Target;


    protected Vector3 m_OffsetPos;
    protected Transform m_Transf;

    public virtual void Start()
    {
        m_Transf = transform;
        // The starting world position becomes the offset, so y and z keep their scene values.
        m_OffsetPos = transform.position;
    }

    public float AmountX { get; set; }


    public virtual Transform Target
    {
        get
        {
            return m_Target;
        }
        set
        {
            m_Target = value;
        }
    }

    public float OffsetZ
    {
        get
        {
            return m_OffsetPos.z;
        }
        set
        {
            m_OffsetPos.z = value;
        }
    }


    /// <summary>
    /// For example, with offset (0,2,-10), AmountX -3 and the target at (5,1,0), the object moves
    /// to (8,2,-10): 5 + 0 + |-3|, then the offset's y and z.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (m_Target != null)
        {
            if (m_Target.position.x >= AmountX)
            {
                Vector3 targetPos = m_Target.position + m_OffsetPos;
                targetPos.y = m_OffsetPos.y;
                targetPos.x += Mathf.Abs(AmountX);
                targetPos.z = m_OffsetPos.z;
                m_Transf.position = targetPos;
            }

        }
    }
}
