// The objects kept across scenes (SoundManager, SkinManager, VideoAds, UICommon), created by the
// first scene that loads and kept by their own singletons afterwards.
using System;
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the objects kept across scenes. Every scene builder calls this first, so a scene can
    /// be entered directly or after another one.
    /// </summary>
    static void Kept()
    {
        // The SkinManager stands for the whole set. If one exists, all four were built by an
        // earlier scene, so a later scene load does not build them twice.
        if (UnityEngine.Object.FindObjectOfType<SkinManager>() != null)
            return;
        var sound = Obj("SoundManager").AddComponent<SoundManager>();
        Set(sound, "m_SfxMusic", Add<AudioSource>("SfxMusic", sound.transform));
        Set(sound, "m_SfxEffect", Add<AudioSource>("SfxEffect", sound.transform));
        // Enum.GetValues returns the values sorted by their underlying value, so clip i belongs to
        // the i-th SoundType in that order and the array has one clip per value.
        var types = (SoundType[])Enum.GetValues(typeof(SoundType));
        // BGMain gets the long tone; every other sound type gets a short one named after its enum
        // value.
        Set(sound, "m_Clips", types.Select(t => t == SoundType.BGMain ? Tone("BGMain", 20f, 330f) : Tone(t.ToString(), 0.2f, 880f)).ToArray());

        var skins = Obj("SkinManager").AddComponent<SkinManager>();
        Set(skins, "m_Player", Skins("Player"));
        Set(skins, "m_Flyer", Skins("Flyer"));
        Set(skins, "m_Jumper", Skins("Jumper"));
        Set(skins, "m_Roller", Skins("Roller"));
        Set(skins, "m_ZigZager", Skins("ZigZager"));
        Set(skins, "m_Levels", Levels());

        var ads = Obj("VideoAds").AddComponent<VideoAds>();
        // An unset ADS_GAME_ID gives an empty id, never null.
        Set(ads, "m_AdsId", new AdsId { androidId = Environment.GetEnvironmentVariable("ADS_GAME_ID") ?? string.Empty });

        var common = Obj("UICommon").AddComponent<UICommon>();
        // The SceneLoader sits on the UICommon object itself, so it is kept along with it.
        Set(common, "m_SceneLoader", common.gameObject.AddComponent<SceneLoader>());
        Transform root;
        var notify = Popup<PopupNotification>("PopupNotification", common.transform, out root);
        // The bar is created before the label because the label is parented to it.
        notify.m_Bar = (RectTransform)Obj("Bar", root, typeof(RectTransform)).transform;
        notify.m_TxtNotify = Label("Notification", notify.m_Bar);
        Set(common, "m_Notify", notify);
        var loading = Popup<PopupLoading>("PopupLoading", common.transform, out root);
        Set(loading, "m_TextLoading", Label("LoadingText", root));
        Set(loading, "m_L1", Obj("L1", root));
        Set(loading, "m_L2", Obj("L2", root));
        Set(common, "m_Loading", loading);
        var rate = Popup<PopupRateUs>("PopupRateUs", common.transform, out root);
        Set(rate, "m_YesButton", Btn("RateYes", root));
        Set(rate, "m_NoButton", Btn("RateNo", root));
        Set(rate, "m_LatterButton", Btn("RateLater", root));
        Set(common, "m_RateUs", rate);
    }

    /// <summary>A skin set of three, the first unlocked, kept under its own key.</summary>
    static SkinData Skins(string kind)
    {
        var items = new Skin[3];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new Skin();
            // Icons are named after the kind and a 1-based index, e.g. Flyer1, Flyer2, Flyer3; the
            // key becomes FlyerSkins.
            Set(items[i], "m_Icon", Art(kind + (i + 1)));
            items[i].IsUnlocked = i == 0;
        }
        var data = new SkinData();
        Set(data, "m_Items", items);
        Set(data, "m_Key", kind + "Skins");
        return data;
    }

    /// <summary>The levels of src/Data/levels.json with their tiles, theme, config and song.</summary>
    static LevelHandler Levels()
    {
        // One theme, one item set and one config are created here and shared by every level.
        var theme = ScriptableObject.CreateInstance<ThemeData>();
        Set(theme, "m_Ground", Art("GroundLine"));
        Set(theme, "m_Tiles", new[] { Art("Ground"), Art("Block") });
        Set(theme, "m_Backgrounds", new[] { Art("Bg1"), Art("Bg2"), Art("Bg3") });
        var items = ScriptableObject.CreateInstance<ItemData>();
        Set(items, "m_Sprites", new[] { "Trap", "SavePoint", "SwitchPlayer", "SwitchBaller", "SwitchFlyer", "SwitchTapper",
            "SwitchZigZager", "CamReverseXZ" }.Select(Art).ToArray());
        var config = ScriptableObject.CreateInstance<LevelConfig>();
        Set(config, "m_Speed", 6f);
        Set(config, "m_JumpForce", 12f);
        Set(config, "m_Gravity", 30f);
        var levels = JsonHelper.ToList<SkinLevel>(DataFile("levels.json")).ToArray();
        for (int i = 0; i < levels.Length; i++)
        {
            // m_AssetName is private, so it is read by reflection. If SkinLevel has no such
            // instance field, GetField gives null and GetValue throws.
            var name = (string)typeof(SkinLevel).GetField("m_AssetName", System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.NonPublic).GetValue(levels[i]);
            // A level whose asset name is X reads its tiles from X.json.
            Set(levels[i], "m_TextAssetData", new TextAsset(DataFile(name + ".json")));
            Set(levels[i], "m_ThemeData", theme);
            Set(levels[i], "m_ItemData", items);
            Set(levels[i], "m_Config", config);
            // The third argument grows with the index: 440 for the first level, 660 for the
            // second, 880 for the third.
            Set(levels[i], "m_Sound", Tone(name, 30f, 220f * (i + 2)));
        }
        var handler = new LevelHandler();
        Set(handler, "m_Items", levels);
        Set(handler, "m_Key", "Levels");
        return handler;
    }
}
