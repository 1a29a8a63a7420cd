/*
 * Trigger zones that change how play works when a character passes through them. SwitchModeBase
 * turns its box collider off on the first entry by an object with a Character component and calls
 * Switch; re-enabling the object turns the box back on. CamReverseXZ moves the camera to a corner
 * mode. The other subclasses replace the main character with another type at the same position,
 * load it with the selected level skin config, and point the camera follow at it.
 */
using UnityEngine;

public class CamReverseXZ : SwitchModeBase
{
    protected override void Switch()
    {
        CameraHandler camera = Game.SingletonStatic<GameController>.Instance.CameraHandler;
        camera.Switch(CameraMode.CornerTopRight);
    }
}

public class SwitchBaller : SwitchModeBase
{
    protected override void Switch()
    {
        Debug.Log("SwitchBaller");

        GameController gameController = Game.SingletonStatic<GameController>.Instance;
        PlayerManager playerManager = gameController.Players;
        Game.SkinLevel skinSelect = Game.Singleton<SkinManager>.Instance.Levels.DataSelected();

        // Position is read before the swap so the new character is loaded where the old one stood.
        Vector2 posSwitch = playerManager.Main.transform.position;
        playerManager.Switch<Baller>();
        playerManager.PlayerLoader(posSwitch, skinSelect.Config);

        // Set after loading, so the camera follows Main as it stands after the switch.
        gameController.MainFollow.Target = playerManager.Main.transform;
    }
}

/// <summary>
/// Same sequence as SwitchBaller, with Flyer as the new type.
/// </summary>
public class SwitchFlyer : SwitchModeBase
{
    protected override void Switch()
    {
        Debug.Log("SwitchFlyer");

        GameController gameController = Game.SingletonStatic<GameController>.Instance;
        PlayerManager playerManager = gameController.Players;
        Game.SkinLevel skinSelect = Game.Singleton<SkinManager>.Instance.Levels.DataSelected();

        Vector2 posSwitch = playerManager.Main.transform.position;
        playerManager.Switch<Flyer>();
        playerManager.PlayerLoader(posSwitch, skinSelect.Config);

        gameController.MainFollow.Target = playerManager.Main.transform;
    }
}

[RequireComponent(typeof(BoxCollider2D))]
public class SwitchModeBase : MonoBehaviour
{
    protected BoxCollider2D m_Box;

    protected void Start()
    {
        m_Box = GetComponent<BoxCollider2D>();
    }

    protected void OnEnable()
    {
        // m_Box is null on the first enable, since OnEnable runs before Start; on later enables
        // this reopens a zone closed by an earlier trigger.
        if (m_Box != null)
        {
            m_Box.enabled = true;
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        Character character = collision.gameObject.GetComponent<Character>();

        if (character != null)
        {
            Debug.Log("OnTriggerEnter2D: " + collision.name);

            // Turning the box off before Switch keeps the zone from firing again for the same
            // pass.
            m_Box.enabled = false;
            Switch();
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {

    }

    /// <summary>
    /// Does nothing here; each subclass supplies the actual switch.
    /// </summary>
    protected virtual void Switch()
    {

    }
}

/// <summary>
/// Same sequence as SwitchBaller, with Player as the new type.
/// </summary>
public class SwitchPlayer : SwitchModeBase
{
    protected override void Switch()
    {
        Debug.Log("SwitchPlayer");

        GameController gameController = Game.SingletonStatic<GameController>.Instance;
        PlayerManager playerManager = gameController.Players;
        Game.SkinLevel skinSelect = Game.Singleton<SkinManager>.Instance.Levels.DataSelected();

        Vector2 posSwitch = playerManager.Main.transform.position;
        playerManager.Switch<Player>();
        playerManager.PlayerLoader(posSwitch, skinSelect.Config);

        gameController.MainFollow.Target = playerManager.Main.transform;
    }
}

/// <summary>
/// Same sequence as SwitchBaller, with Tapper as the new type.
/// </summary>
public class SwitchTapper : SwitchModeBase
{
    protected override void Switch()
    {
        Debug.Log("SwitchTapper");

        GameController gameController = Game.SingletonStatic<GameController>.Instance;
        PlayerManager playerManager = gameController.Players;
        Game.SkinLevel skinSelect = Game.Singleton<SkinManager>.Instance.Levels.DataSelected();

        Vector2 posSwitch = playerManager.Main.transform.position;
        playerManager.Switch<Tapper>();
        playerManager.PlayerLoader(posSwitch, skinSelect.Config);

        gameController.MainFollow.Target = playerManager.Main.transform;
    }
}

/// <summary>
/// Same sequence as SwitchBaller, with ZigZager as the new type.
/// </summary>
public class SwitchZigZager : SwitchModeBase
{
    protected override void Switch()
    {
        Debug.Log("SwitchZigZager");

        GameController gameController = Game.SingletonStatic<GameController>.Instance;
        PlayerManager playerManager = gameController.Players;
        Game.SkinLevel skinSelect = Game.Singleton<SkinManager>.Instance.Levels.DataSelected();

        Vector2 posSwitch = playerManager.Main.transform.position;
        playerManager.Switch<ZigZager>();
        playerManager.PlayerLoader(posSwitch, skinSelect.Config);

        gameController.MainFollow.Target = playerManager.Main.transform;
    }
}
