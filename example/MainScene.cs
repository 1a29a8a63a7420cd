// MainScene: GameController with all it holds (runner characters, camera, ground line,
// background, level loader, tile pools, effects) and the game's UI.
using Game;
using PoolAssets;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Each name must also be a type with no namespace in the assembly Game, because the zone
    /// prefabs add a component of that type by name.
    /// </summary>
    static readonly string[] s_Zones = { "SwitchPlayer", "SwitchBaller", "SwitchFlyer", "SwitchTapper", "SwitchZigZager", "CamReverseXZ" };

    static void MainScene()
    {
        // The kept objects are built before any scene part, so their singletons exist when this
        // scene's components start.
        Kept();
        // Created first, so its Update reads the runner before the runner moves this frame.
        var gc = Obj("GameController").AddComponent<GameController>();
        var cam = Camera(3f);
        var follow = cam.AddComponent<CameraFollow>();
        Set(follow, "m_FocusAreaSize", new Vector2(1f, 3f));
        var camHandler = cam.AddComponent<CameraHandler>();
        Set(camHandler, "m_Camera", cam.transform);

        // The ground line carries the ground tag and layer, like the ground tiles. Its collider is
        // 40 wide and 1 high.
        var line = Obj("GroundLine", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Follow));
        line.tag = GameConfig.TAG_GROUND;
        line.layer = GameConfig.GROUND_LAYER;
        line.GetComponent<BoxCollider2D>().size = new Vector2(40f, 1f);

        var bg = Add<BgHandler>("Background");
        var layers = new ScrollingRepeat[3];
        for (int i = 0; i < layers.Length; i++)
        {
            layers[i] = Add<ScrollingRepeat>("Layer" + (i + 1), bg.transform);
            layers[i].isLooping = true;
            // The z position is 10, 9 and 8 for layers 1 to 3, so each later layer sits nearer the
            // camera.
            layers[i].transform.position = new Vector3(0, 5, 10 - i);
            for (int k = 0; k < 3; k++)
            {
                var piece = Obj("Piece" + k, layers[i].transform, typeof(SpriteRenderer));
                // Pieces sit at x = -20, 0 and 20. The spacing equals the x scale of 20, so three
                // one-unit sprites would span 60 units edge to edge.
                piece.transform.localPosition = new Vector3(-20 + 20 * k, 0, 0);
                piece.transform.localScale = new Vector3(20, 10, 1);
            }
        }
        Set(bg, "m_Layers", layers);

        var players = Add<PlayerManager>("Players");
        Set(players, "m_Character", new Character[]
        {
            Add<Player>("Player", players.transform), Add<Baller>("Baller", players.transform), Add<Flyer>("Flyer", players.transform),
            Add<Tapper>("Tapper", players.transform), Add<ZigZager>("ZigZager", players.transform)
        });

        var pools = Add<Pools>("Pools");
        // The pools are marked Persistent.
        Set(pools, "m_SingletonType", SingletonType.Persistent);
        var tiles = new TypePool { keyName = "Tiles" };
        // The Tiles pool holds 20 ground tiles, 3 traps, 2 save points and 1 of each of the 6
        // zones: 31 prefab instances in all.
        tiles.lstPrefab.Add(new StructPrefab { total = 20, prefab = Tile("Tile", GameConfig.TAG_GROUND, GameConfig.GROUND_LAYER) });
        tiles.lstPrefab.Add(new StructPrefab { total = 3, prefab = Tile("Trap", GameConfig.TAG_TRAP, GameConfig.TRAP_LAYER) });
        // The save point is untagged but keeps its own layer. Its trigger collider lets the runner
        // pass through it.
        var save = Tile("SavePoint", "Untagged", GameConfig.SAVEPOINT_LAYER);
        save.GetComponent<BoxCollider2D>().isTrigger = true;
        tiles.lstPrefab.Add(new StructPrefab { total = 2, prefab = save });
        foreach (var zone in s_Zones)
        {
            // Zones are untagged and on layer 0. Their trigger is 1 wide and 20 high, so the
            // runner crosses it at any height.
            var z = Tile(zone, "Untagged", 0);
            // Type.GetType returns null when no type of that exact name exists in the assembly
            // Game.
            z.AddComponent(System.Type.GetType(zone + ", Game"));
            z.GetComponent<BoxCollider2D>().isTrigger = true;
            z.GetComponent<BoxCollider2D>().size = new Vector2(1f, 20f);
            tiles.lstPrefab.Add(new StructPrefab { total = 1, prefab = z });
        }
        pools.lstTypeOfPool.Add(tiles);

        // The controller is wired only after every part it holds exists.
        Set(gc, "m_Players", players);
        Set(gc, "m_BgHandler", bg);
        Set(gc, "m_MainCamera", follow);
        Set(gc, "m_Ground", line.GetComponent<SpriteRenderer>());
        Set(gc, "m_LineGround", line.GetComponent<Follow>());
        Set(gc, "m_LevelLoader", Add<LevelLoader>("LevelLoader"));
        Set(gc, "m_CameraHandler", camHandler);
        Set(gc, "m_Pools", pools);
        Set(gc, "m_DeadEffect", Add<EffectActive>("DeadEffect"));
        Set(gc, "m_Passedffect", Add<EffectActive>("PassedEffect"));

        var ui = Add<UICaller>("UI");
        Add<InputHandler>("InputArea", ui.transform);
        Transform root;
        var hud = Popup<PopupGameHud>("PopupGameHud", ui.transform, out root);
        Set(hud, "m_Percent", Label("Percent", root));
        Set(hud, "m_Progress", Add<Image>("Progress", root));
        Set(hud, "m_Level", Label("Level", root));
        Set(hud, "m_InfoAnim", (RectTransform)Obj("Info", root, typeof(RectTransform)).transform);
        Set(hud, "m_PauseButton", Btn("Pause", root));
        var pause = Popup<PopupGamePause>("PopupGamePause", ui.transform, out root);
        Set(pause, "m_HomeButton", Btn("Home", root));
        Set(pause, "m_ResumeButton", Btn("Resume", root));
        Set(pause, "m_ReplayButton", Btn("Replay", root));
        var over = Popup<PopupGameOver>("PopupGameOver", ui.transform, out root);
        Set(over, "m_Player", Add<Image>("Player", root));
        Set(over, "m_Flyer", Add<Image>("Flyer", root));
        Set(over, "m_HomeButton", Btn("Home", root));
        Set(over, "m_ReplayButton", Btn("Replay", root));
        Set(over, "m_SaveMeButton", Btn("SaveMe", root));
        var result = Popup<PopupGameResult>("PopupGameResult", ui.transform, out root);
        Set(result, "m_HomeButton", Btn("Home", root));
        Set(result, "m_ReplayButton", Btn("Replay", root));
        Set(result, "m_NextButton", Btn("Next", root));
        Set(result, "m_Stars", new[] { Add<Image>("Star1", root), Add<Image>("Star2", root), Add<Image>("Star3", root) });
        // Only the TapToStart component is wanted; the root it returns is not used.
        Popup<TapToStartHandler>("TapToStart", ui.transform, out root);
    }

    /// <summary>A tile prefab: one unit, sprite and box collider, tagged and layered.</summary>
    static GameObject Tile(string name, string tag, int layer)
    {
        var go = Prefab(name, typeof(SpriteRenderer), typeof(BoxCollider2D));
        go.tag = tag;
        go.layer = layer;
        // The sprite is looked up under the prefab's own name, so each pool name must also be an
        // art name.
        go.GetComponent<SpriteRenderer>().sprite = Art(name);
        return go;
    }
}
