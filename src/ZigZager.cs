/// <summary>
/// Runs on a 45 degree slope without gravity: down while the sign is 1, up while -1; a tap turns
/// it. It slides along a ground top (or underside) it meets.
/// </summary>
public class ZigZager : Character
{
    protected override SkinData Skins { get { return SkinManager.Instance.ZigZagerData; } }

    public override void OnTap()
    {
        m_GravitySign = -m_GravitySign;
    }

    protected override void Fall(float dt)
    {
        m_Velocity.y = -m_GravitySign * m_Speed;
    }
}
