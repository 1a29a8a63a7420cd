using UnityEngine;

/// <summary>
/// Runner base: moves itself each frame (no physics engine), lands on colliders tagged Ground
/// and dies on traps. Collisions come as 2D trigger messages, so its own box is a trigger.
/// </summary>
[RequireComponent(typeof(BoxCollider2D), typeof(SpriteRenderer))]
public abstract class Character : MonoBehaviour
{
    protected BoxCollider2D m_Box;
    protected SpriteRenderer m_Renderer;
    protected float m_Speed;
    protected float m_JumpForce;
    protected float m_Gravity;
    protected Vector2 m_Velocity;
    /// <summary>1: gravity pulls down and it stands on tops; -1: pulls up, it hangs under.</summary>
    protected float m_GravitySign = 1;
    /// <summary>On the ground at the last trigger pass, before this frame's move.</summary>
    protected bool m_IsGrounded;
    protected bool m_OnGround;

    public Bounds Bounds { get { return m_Box.bounds; } }
    /// <summary>Runs right at the config's speed while true.</summary>
    public bool IsRunning { get; set; }

    /// <summary>The skin set this character shows its selected skin from.</summary>
    protected abstract SkinData Skins { get; }

    public abstract void OnTap();

    protected void Awake()
    {
        m_Box = GetComponent<BoxCollider2D>();
        m_Box.isTrigger = true;
        m_Renderer = GetComponent<SpriteRenderer>();
    }

    public void Init(Vector3 pos, LevelConfig config)
    {
        transform.position = pos;
        m_Speed = config != null ? config.Speed : 6f;
        m_JumpForce = config != null ? config.JumpForce : 12f;
        m_Gravity = config != null ? config.Gravity : 30f;
        m_Velocity = Vector2.zero;
        m_GravitySign = 1;
        m_IsGrounded = m_OnGround = false;
        m_Renderer.sprite = Skins.GetCurrentSelect().Icon;
        IsRunning = true;
    }

    protected void Update()
    {
        if (!IsRunning)
            return;
        m_IsGrounded = m_OnGround;
        m_OnGround = false;
        float dt = Time.deltaTime;
        Fall(dt);
        transform.position += new Vector3(m_Speed * dt, m_Velocity.y * dt, 0);
    }

    /// <summary>Vertical speed for this frame: gravity by default.</summary>
    protected virtual void Fall(float dt)
    {
        m_Velocity.y -= m_GravitySign * m_Gravity * dt;
    }

    protected void Jump()
    {
        m_Velocity.y = m_JumpForce;
        m_IsGrounded = false;
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        OnTouch(other);
    }

    public void OnTriggerStay2D(Collider2D other)
    {
        OnTouch(other);
    }

    protected void OnTouch(Collider2D other)
    {
        if (!IsRunning)
            return;
        if (other.gameObject.layer == GameConfig.TRAP_LAYER || other.CompareTag(GameConfig.TAG_TRAP))
        {
            // Stopping first makes later messages return above, so GameOver runs once.
            IsRunning = false;
            Game.SingletonStatic<GameController>.Instance.GameOver();
        }
        else if (other.CompareTag(GameConfig.TAG_GROUND))
        {
            Land(other.bounds);
        }
    }

    /// <summary>
    /// Snaps onto the ground's top (its bottom when gravity is flipped) while moving toward it
    /// with the feet no deeper in it than this frame's fall plus 0.1; a side hit passes through.
    /// </summary>
    protected void Land(Bounds ground)
    {
        var box = m_Box.bounds;
        float feet = m_GravitySign > 0 ? box.min.y : box.max.y;
        float surface = m_GravitySign > 0 ? ground.max.y : ground.min.y;
        float depth = m_GravitySign * (surface - feet);
        if (m_GravitySign * m_Velocity.y > 0 || depth > Mathf.Abs(m_Velocity.y) * Time.deltaTime + 0.1f)
            return;
        transform.position += new Vector3(0, surface - feet, 0);
        m_Velocity.y = 0;
        m_OnGround = true;
    }
}
