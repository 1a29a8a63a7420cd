// Shop (skin shop and skin pickers) and SelectLevel (level table and play confirmation).
using Game;
using FancyScrollView;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static partial class Scenes
{
    static void Shop()
    {
        // The kept objects come first, as in every scene.
        Kept();
        Camera();
        var canvas = Obj("Canvas").transform;
        var handler = Add<CharacterHandler>("CharacterHandler", canvas);
        var view = Add<SkinScrollView>("ScrollView", canvas);
        // The cell prefab is a bare Image; the scroll view fills its content from it.
        Set(view, "m_CellPrefab", Prefab("Cell", typeof(Image)));
        Set(view, "m_Content", Obj("Content", view.transform).transform);
        Set(handler, "m_ScrollView", view);
        Set(handler, "m_PrevCellButton", Btn("Prev", canvas));
        Set(handler, "m_NextCellButton", Btn("Next", canvas));
        Set(handler, "m_UnlockButton", Btn("Unlock", canvas));
        // The field name depends on the tab. Player gives m_PlayerDataButton, Roller gives
        // m_RollerDatalButton, Jumper gives m_JumperButton, ZigZager gives m_ZigZagerDataButton
        // and Flyer gives m_FlyerDataButton.
        foreach (var tab in new[] { "Player", "Roller", "ZigZager", "Jumper", "Flyer" })
            Set(handler, "m_" + (tab == "Jumper" ? "JumperButton" : tab == "Roller" ? "RollerDatalButton" : tab + "DataButton"),
                Obj(tab + "Tab", canvas, typeof(LoadDataButton)).GetComponent<LoadDataButton>());
        Set(handler, "m_EffectSuccessed", Add<EffectActive>("UnlockEffect", canvas));
        Set(handler, "m_SelectEffect", Obj("SelectEffect", canvas));
        Set(handler, "m_SelectedItemInfo", Label("SelectedInfo", canvas));

        var hud = Add<SelectHud>("SelectHud", canvas);
        // Only two pickers are built: one for Player and one for Flyer.
        Set(hud, "m_PlayerPicker", Picker("Player", canvas));
        Set(hud, "m_FlyerPicker", Picker("Flyer", canvas));
        hud.textInfo = Label("Info", canvas);
        var ok = Add<LoadSceneButton>("OK", canvas);
        // OK returns to the menu.
        ok.sceneName = SceneName.MenuScene;
        hud.btnOK = ok.gameObject;
        // The OK button's image is added to the same object as its LoadSceneButton.
        hud.imgButtonOK = ok.gameObject.AddComponent<Image>();
        // Back keeps the sceneName default of LoadSceneButton.
        hud.btnBack = Add<LoadSceneButton>("Back", canvas).gameObject;
    }

    /// <summary>
    /// Builds one picker. Every part is named after the kind, e.g. PlayerLeft and PlayerAvatar for
    /// Player.
    /// </summary>
    static SelectCharacter Picker(string kind, Transform canvas)
    {
        var picker = Add<SelectCharacter>(kind + "Picker", canvas);
        // Its buttons are bound to the picker's own methods, so the picker is created before them.
        picker.btnLeft = Btn(kind + "Left", picker.transform, picker.MoveLeft);
        picker.btnRight = Btn(kind + "Right", picker.transform, picker.MoveRight);
        picker.txtIndex = Label(kind + "Index", picker.transform);
        picker.avatar = Add<Image>(kind + "Avatar", picker.transform).transform;
        picker.viewVideoAd = Btn(kind + "VideoAd", picker.transform, picker.ViewVideoAd).gameObject;
        picker.unlocked = Obj(kind + "Unlocked", picker.transform);
        picker.effectUnlocked = Add<EffectActive>(kind + "UnlockEffect", picker.transform);
        picker.txtResultViewAd = Label(kind + "AdResult", picker.transform);
        return picker;
    }

    static void SelectLevel()
    {
        Kept();
        Camera();
        var canvas = Obj("Canvas").transform;
        var ui = Add<UICaller>("UICaller", canvas);
        Transform root;
        var confirm = Popup<PopupConfirmPlay>("PopupConfirmPlay", ui.transform, out root);
        Set(confirm, "m_PlayButton", Btn("PlayLevel", root));
        Set(confirm, "m_CloseButton", Btn("Close", root));
        Set(confirm, "m_FbButton", Btn("Facebook", root));
        Set(confirm, "m_TwitterButtton", Btn("Twitter", root));
        Set(confirm, "m_SoundCloudButton", Btn("SoundCloud", root));
        Set(confirm, "m_YoutubeButton", Btn("YouTube", root));
        Set(confirm, "m_TitleSong", Label("Title", root));
        Set(confirm, "m_ArtistSong", Label("Artist", root));
        Set(confirm, "m_GenreSong", Label("Genre", root));
        Set(confirm, "m_MoodSong", Label("Mood", root));
        Set(confirm, "m_ConfirmSound", Tone("Confirm", 0.2f, 660f));

        var item = Prefab("ItemLevel").AddComponent<ItemLevel>();
        var stars = new Image[3];
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i] = Add<Image>("Star" + (i + 1), item.transform);
            // Stars start showing StarOff; StarOn and StarOff are also handed to the item below.
            stars[i].sprite = Art("StarOff");
        }
        Set(item, "m_Stars", stars);
        Set(item, "m_StarOn", Art("StarOn"));
        Set(item, "m_StarOff", Art("StarOff"));
        Set(item, "m_TxtHelper", Label("Helper", item.transform));
        item.txtLevel = Label("Level", item.transform);
        item.txtPercentFinished = Label("Percent", item.transform);
        item.txtAttempt = Label("Attempt", item.transform);
        item.imgFinished = Add<Image>("Finished", item.transform);
        // The level button calls item.Click. Its BaseAnimation sits on the button's own object.
        item.btnLevel = Btn("LevelButton", item.transform, item.Click);
        item.m_AnimationButton = item.btnLevel.gameObject.AddComponent<BaseAnimation>();
        item.bgLevel = Btn("Bg", item.transform);
        item.objCommingSoon = Obj("ComingSoon", item.transform);
        item.objLock = Obj("Lock", item.transform);

        var page = Prefab("PageGroup").AddComponent<PageGroupLevel>();
        page.levels = (RectTransform)Obj("Levels", page.transform, typeof(RectTransform), typeof(GridLayoutGroup)).transform;
        // The grid layout is taken from the Levels object created on the line above.
        page.gridLayoutLevel = page.levels.GetComponent<GridLayoutGroup>();
        page.prefabItemLevel = item.gameObject;

        var table = Obj("LevelTable", canvas).AddComponent<LevelTable>();
        // The content and contents fields point to the same transform.
        table.content = table.contents = Obj("Content", table.transform).transform;
        table.pagination = Obj("Pagination", table.transform).transform;
        table.prefabPageGroup = page.gameObject;
        table.prefabItemPagination = Prefab("Dot", typeof(Image));
        // Pages are laid out as one row by two columns.
        table.pageRow = 1;
        table.pageCol = 2;
        table.scrollSnap = Add<HorizontalScrollSnap>("ScrollSnap", table.transform);
        table.selecteffect = Obj("SelectEffect", canvas);
        // This Back button keeps the sceneName default of LoadSceneButton.
        Add<LoadSceneButton>("Back", canvas);
    }
}
