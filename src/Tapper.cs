/// <summary>Jumps from the ground on a tap, with the Jumper skins.</summary>
public class Tapper : Character
{
    protected override SkinData Skins { get { return SkinManager.Instance.JumperData; } }

    public override void OnTap()
    {
        if (m_IsGrounded)
            Jump();
    }
}
