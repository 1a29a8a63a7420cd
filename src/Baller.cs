/// <summary>Flips its gravity on a tap while on the ground, then lands under ground colliders.</summary>
public class Baller : Character
{
    protected override SkinData Skins { get { return SkinManager.Instance.RollerData; } }

    public override void OnTap()
    {
        if (!m_IsGrounded)
            return;
        m_GravitySign = -m_GravitySign;
        m_IsGrounded = false;
    }
}
