/*
 * Tuning asset: speed, jump force and gravity are set in the inspector and exposed only as
 * getters.
 */
using UnityEngine;

/// <summary>
/// A level's runner motion.
/// </summary>
public class LevelConfig : ScriptableObject
{
    [SerializeField]
    protected float m_Speed;
    [SerializeField]
    protected float m_JumpForce;
    [SerializeField]
    protected float m_Gravity;
    public float Speed { get { return m_Speed; } }
    public float JumpForce { get { return m_JumpForce; } }
    public float Gravity { get { return m_Gravity; } }
}
