/// <summary>Flaps upward on every tap, in the air too.</summary>
public class Flyer : Character
{
    protected override SkinData Skins { get { return SkinManager.Instance.FlyerData; } }

    public override void OnTap()
    {
        Jump();
    }
}
