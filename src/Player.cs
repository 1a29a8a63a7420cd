/// <summary>Jumps from the ground on a tap.</summary>
public class Player : Character
{
    protected override SkinData Skins { get { return SkinManager.Instance.PlayerData; } }

    public override void OnTap()
    {
        if (m_IsGrounded)
            Jump();
    }
}
