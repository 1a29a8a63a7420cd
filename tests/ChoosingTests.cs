/*
 * Drives the level picker, the shop and the skin pickers through clicks and drags on loaded
 * scenes, then checks the text, visibility and saved state they leave behind. Each test loads a
 * scene, acts through the helpers of its base class, and reads results back from scene objects,
 * the skin manager's player data and the log. The small helpers below look objects up by name on
 * each call. A missing object makes Text return null and Shown return false, while EffectCell
 * throws. Restart begins a second run that reads back what the first run saved, and the
 * persistence checks depend on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using Observer;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 9, 10, 11, 21, 22 (SelectLevel, Shop, saved data, events), then their rules.</summary>
public class ChoosingTests : World
{
    /// <summary>
    /// A component with no code of its own. Tests add it to a new game object only so that
    /// RegisterListener has a component to attach a listener to.
    /// </summary>
    public class Ear : MonoBehaviour { }

    /// <summary>
    /// Returns the text of the Text component on the named object, or null when no such object is
    /// found. A found object without a Text component throws instead.
    /// </summary>
    static string Text(string name) { var go = Host.Find(name); return go == null ? null : go.GetComponent<Text>().text; }
    /// <summary>
    /// Counts an object as shown only when Host.Find returns it, so every check of a hidden button
    /// rests on which objects Find skips.
    /// </summary>
    static bool Shown(string name) { return Host.Find(name) != null; }
    static SkinData Player { get { return One<SkinManager>().PlayerData; } }
    /// <summary>
    /// Sorted by mIdLevel so that array position k is the k-th cell whatever order the scene holds
    /// them in. For example, cells[2] shows the text "3".
    /// </summary>
    static ItemLevel[] Cells() { return UnityEngine.Object.FindObjectsOfType<ItemLevel>().OrderBy(c => c.mIdLevel).ToArray(); }
    /// <summary>
    /// Finds the cell holding the select effect by going from the effect object to its parent's
    /// ItemLevel, so it expects the effect to be a direct child of a cell.
    /// </summary>
    static int EffectCell() { return Host.Find("SelectEffect").transform.parent.GetComponent<ItemLevel>().mIdLevel; }
    /// <summary>
    /// Sprite names of every Image under the scroll view, in child order. This is how the shop
    /// tests see which skin set a tab lists.
    /// </summary>
    static string[] Icons() { return Find<Transform>("ScrollView").GetComponentsInChildren<Image>().Select(i => i.sprite.name).ToArray(); }

    /// <summary>
    /// Prefs are saved before the host is reset and the scenes are registered again, so the scene
    /// loaded next starts from what was saved, as a new run would.
    /// </summary>
    static void Restart(string scene)
    {
        PlayerPrefs.Save();
        Host.Reset();
        Scenes.Register();
        Load(scene, 1f);
    }

    // ---- One test per job ----

    [Fact]
    public void Job09_LevelSelectOpensTheSongOfAnUnlockedLevelAndPlaysIt()
    {
        Load("SelectLevel", 1f);
        var table = One<LevelTable>();
        Assert.Equal(4, Cells().Length);                          // 3 levels + 1 coming soon, 2 a page
        Assert.Equal(2, table.pagination.childCount);
        Assert.Equal(2, table.content.GetChild(0).GetComponentInChildren<GridLayoutGroup>().constraintCount);
        // A fresh profile starts on page 0 with the select effect on the first cell, at a fixed
        // local offset above it.
        Assert.Equal(0, table.scrollSnap.CurrentPage);
        Assert.Equal(0, EffectCell());
        Assert.Equal(new Vector3(0, 138, 0), Host.Find("SelectEffect").transform.localPosition);

        var popup = One<PopupConfirmPlay>();
        // The confirm popup fills its title, artist, genre and mood from the first level's song.
        Click("LevelButton", 1f);
        Assert.False(popup.IsHided);
        Assert.Equal(new[] { "First Steps", "Tone Generator", "Electronic", "Calm" },
            new[] { Text("Title"), Text("Artist"), Text("Genre"), Text("Mood") });
        foreach (var link in new[] { "YouTube", "Twitter", "SoundCloud", "Facebook" })
            Click(link);
        // The links escape the title's space in two ways: the first as '+' and the other three as
        // %20. Each expected URL is therefore pinned exactly.
        Assert.Contains("OpenURL https://www.youtube.com/results?search_query=first+steps", Log);
        Assert.Contains("OpenURL https://twitter.com/search?q=first%20steps", Log);
        Assert.Contains("OpenURL https://soundcloud.com/search?q=first%20steps", Log);
        Assert.Contains("OpenURL https://www.facebook.com/search/top?q=first%20steps", Log);
        Click("Close", 1f);
        Assert.True(popup.IsHided);

        // Playing from the reopened popup loads MainScene. The label reads "Level 1", one more
        // than the zero-based index the cells and CurrentLevel use.
        Click("LevelButton", 1f);
        Click("PlayLevel", 2f);
        Assert.Equal("MainScene", Host.ActiveScene);
        Assert.Equal("Level 1", Text("Level"));
    }

    [Fact]
    public void Job10_ShopTabsBrowseAndUnlockBySkinAdTheSelectionIsKept()
    {
        // The player tab starts selected, so its button is disabled and the list shows the three
        // player skins. Switching tabs moves which button is disabled.
        Load("Shop", 1f);
        Assert.Equal(new[] { "Player1", "Player2", "Player3" }, Icons());
        Assert.False(Find<Button>("PlayerTab").interactable);
        Click("FlyerTab", 0.2f);
        Assert.Equal(new[] { "Flyer1", "Flyer2", "Flyer3" }, Icons());
        Assert.False(Find<Button>("FlyerTab").interactable);
        Assert.True(Find<Button>("PlayerTab").interactable);
        Click("PlayerTab", 0.2f);

        // Next moves the shop selection to index 1. The unlock button shows while that index is
        // locked, and Player.Index stays 0 until the skin is unlocked.
        Click("Next");
        Assert.True(Shown("Unlock"));                             // skin 2 locked
        Assert.Equal(0, Player.Index);
        // Unlock is given 1.5 s of steps. It then unlocks skin 1 in the player data, selects it
        // and hides its own button.
        Click("Unlock", 1.5f);
        Assert.Equal("New character was unloced", Text("Notification"));
        Assert.False(Shown("Unlock"));
        Assert.True(Player.IsUnlock(1));
        Assert.Equal(1, Player.Index);
        // One selected index is shared across tabs, and the unlock button follows the lock state
        // of the tab in view. A locked flyer at index 1 therefore leaves no button once the player
        // tab returns.
        Click("FlyerTab", 0.2f);
        Click("Next");                                            // flyer skin 2 locked
        Click("PlayerTab", 0.2f);
        Assert.False(Shown("Unlock"));                            // same index, player skin 2 unlocked

        // After a restart the shop shows the selection saved earlier: index 1 in the info text,
        // and "2 / 3" in the picker, which counts from one.
        Restart("Shop");
        Assert.Equal("Selected item info: index 1", Text("SelectedInfo"));
        Assert.False(Shown("Unlock"));
        Assert.Equal("2 / 3", Text("PlayerIndex"));
    }

    [Fact]
    public void Job11_PickerBrowsesSkinsAndAVideoAdUnlocksTheShownOne()
    {
        // Both pickers start on their first skin. OK is visible because both start unlocked.
        Load("Shop", 1f);
        Assert.Equal("1 / 3", Text("PlayerIndex"));
        Assert.Equal("1 / 3", Text("FlyerIndex"));
        Assert.True(Shown("OK"));

        // Moving onto a locked skin swaps the unlocked mark for the video-ad button, hides OK and
        // shows the hint text.
        Click("PlayerRight", 0.3f);
        Assert.Equal("2 / 3", Text("PlayerIndex"));
        Assert.Equal("Player2", Find<Image>("PlayerAvatar").sprite.name);
        Assert.True(Shown("PlayerVideoAd"));
        Assert.False(Shown("PlayerUnlocked"));
        Assert.False(Shown("OK"));
        Assert.Equal("YOU CAN VIEW AD TO UNLOCK", Text("Info"));

        // The ad unlocks the shown skin in the player data, so OK comes back and the hint hides.
        // OK then leaves for MenuScene.
        Click("PlayerVideoAd", 0.3f);
        Assert.False(Shown("PlayerVideoAd"));
        Assert.True(Shown("PlayerUnlocked"));
        Assert.True(Player.IsUnlock(1));
        Assert.False(Shown("Info"));
        Click("OK", 2f);
        Assert.Equal("MenuScene", Host.ActiveScene);
    }

    [Fact]
    public void Job21_ProgressSkinsAndSaveMeAreKeptAcrossRuns()
    {
        Load("MainScene", 14f);                                   // level 1 passed
        Load("Shop", 1f);
        Click("PlayerRight", 0.3f);
        Click("PlayerVideoAd", 0.3f);
        // SaveMe is written through one ProfileManager and read back through another after the
        // restart, so the value must be stored, not kept in an instance.
        new ProfileManager().SaveMe = 2;

        // After the restart, level 1 shows 100% and one attempt. Level 2 is open and holds the
        // select effect, level 3 stays locked, and the skin choice and SaveMe survive.
        Restart("SelectLevel");
        var cells = Cells();
        Assert.Equal("100%", cells[0].txtPercentFinished.text);
        Assert.Equal("1", cells[0].txtAttempt.text);
        Assert.False(cells[1].objLock.activeSelf);
        Assert.True(cells[1].btnLevel.interactable);
        Assert.Equal(1, EffectCell());
        Assert.True(cells[2].objLock.activeSelf);
        Assert.True(Player.IsUnlock(1));
        Assert.Equal(1, Player.Index);
        Assert.Equal(2, new ProfileManager().SaveMe);
    }

    [Fact]
    public void Job22_PickersPostSelectCharacterToListeners()
    {
        Load("Shop", 1f);
        var heard = new List<string>();
        // The listener records the sender's name, so heard expects the two picker objects in click
        // order.
        new GameObject("Ear").AddComponent<Ear>().RegisterListener(EventID.SelectCharacter, (c, p) => heard.Add(c.name));
        Click("PlayerRight", 0.3f);
        Click("FlyerLeft", 0.3f);
        Assert.Equal(new[] { "PlayerPicker", "FlyerPicker" }, heard);
        Assert.False(Shown("OK"));                                // SelectHud heard it too
    }

    // ---- Rules ----

    [Fact]
    public void SelectionWrapsAroundInShopButtonsDragAndPicker()
    {
        // With three skins, Prev from index 0 wraps to 2 and Next from 2 wraps to 0. A drag of +80
        // in x steps back one and -80 steps forward. Traced: two right drags go 0 → 2 → 1, and two
        // left drags go 1 → 2 → 0.
        Load("Shop", 1f);
        Click("Prev");
        Assert.Equal("Selected item info: index 2", Text("SelectedInfo"));
        Assert.True(Shown("Unlock"));
        Click("Next");
        Assert.Equal("Selected item info: index 0", Text("SelectedInfo"));
        Assert.False(Shown("Unlock"));
        Assert.True(Host.Drag("ScrollView", new Vector2(80, 0)));  // drag right: previous
        Assert.Equal("Selected item info: index 2", Text("SelectedInfo"));
        Host.Drag("ScrollView", new Vector2(80, 0));
        Assert.Equal("Selected item info: index 1", Text("SelectedInfo"));
        Host.Drag("ScrollView", new Vector2(-80, 0));
        Host.Drag("ScrollView", new Vector2(-80, 0));
        Assert.Equal("Selected item info: index 0", Text("SelectedInfo"));

        // The picker wraps the same way and writes its choice into Player.Index. Left from "1 / 3"
        // gives "3 / 3" (index 2), and right from there gives "1 / 3" (index 0).
        Click("PlayerLeft", 0.3f);
        Assert.Equal("3 / 3", Text("PlayerIndex"));
        Assert.Equal(2, Player.Index);
        Click("PlayerRight", 0.3f);
        Assert.Equal("1 / 3", Text("PlayerIndex"));
        Assert.Equal(0, Player.Index);
    }

    [Fact]
    public void HighestUnlockedLevelOpensOnItsPageWithTheSelectEffect()
    {
        // Levels 2 and 3 are unlocked in MenuScene's skin manager before SelectLevel opens. The
        // table then starts on the page of the highest one: with two cells a page, cell 2 is on
        // page 1.
        Load("MenuScene");
        var levels = One<SkinManager>().Levels;
        levels.Unlock(1);
        levels.Unlock(2);
        Load("SelectLevel", 1f);
        Assert.Equal(1, One<LevelTable>().scrollSnap.CurrentPage);
        Assert.Equal(2, EffectCell());
        Assert.Equal("3", Cells()[2].txtLevel.text);

        // "LevelButton#3" names the third cell's button. Its song title and the level label
        // confirm that the choice reaches MainScene.
        Click("LevelButton#3", 1f);
        Assert.Equal("Shapes", Text("Title"));
        Click("PlayLevel", 2f);
        Assert.Equal("Level 3", Text("Level"));
    }

    [Fact]
    public void LockedAndComingSoonCellsAreNotClickable()
    {
        // On a fresh profile only the first cell is open and shows its number. Cells 2 and 3 show
        // the lock, and cell 4 shows coming soon. Clicking the three closed cells leaves the popup
        // hidden and the current level and select effect at 0.
        Load("SelectLevel", 1f);
        var cells = Cells();
        Assert.Equal(new[] { false, true, true, true }, cells.Select(c => c.objLock.activeSelf));
        Assert.Equal(new[] { false, false, false, true }, cells.Select(c => c.objCommingSoon.activeSelf));
        Assert.Equal(new[] { true, false, false, false }, cells.Select(c => c.txtLevel.gameObject.activeSelf));
        var popup = One<PopupConfirmPlay>();
        foreach (var k in new[] { 2, 3, 4 })
            Click("LevelButton#" + k, 1f);
        Assert.True(popup.IsHided);
        Assert.Equal(0, One<SkinManager>().Levels.CurrentLevel);
        Assert.Equal(0, EffectCell());
    }

    [Fact]
    public void CellShowsTheLevelsProgressAndStars()
    {
        // The first level's record is edited and saved before SelectLevel loads, so the cell reads
        // the saved values. 60 percent gives a fill of 0.6, and one star lights only the first of
        // three star images.
        Load("MenuScene");
        var level = One<SkinManager>().Levels.Data(0);
        level.Percent = 60;
        level.Attempt = 4;
        level.UseNumHelper = 2;
        level.Star = 1;
        One<SkinManager>().Levels.SaveItem();
        Load("SelectLevel", 1f);
        var cell = Cells()[0];
        Assert.Equal("60%", cell.txtPercentFinished.text);
        Assert.Equal(0.6f, cell.imgFinished.fillAmount, 3);
        Assert.Equal("4", cell.txtAttempt.text);
        Assert.Equal("2", Find<Text>("Helper").text);
        Assert.Equal(new[] { "StarOn", "StarOff", "StarOff" },
            cell.GetComponentsInChildren<Image>().Where(i => i.name.StartsWith("Star")).Select(i => i.sprite == null ? null : i.sprite.name));
    }

    [Theory]
    [InlineData(ShowResult.Skipped, "You skipped ads")]
    [InlineData(ShowResult.Failed, "Your internet connection is lost")]
    [InlineData(null, "Your internet connection is lost")]       // no ad id: not available
    public void AdNotFinishedLeavesTheSkinLockedAndSaysWhy(ShowResult? result, string notice)
    {
        // The null case clears ADS_GAME_ID before the shop loads. The other two cases keep the id
        // and set the result the next ad returns.
        if (result == null)
            Environment.SetEnvironmentVariable("ADS_GAME_ID", "");
        Load("Shop", 1f);
        Click("Next");
        Advertisement.NextResult = result;
        Click("Unlock", 1.5f);
        Assert.Equal(notice, Text("Notification"));
        Assert.True(Shown("Unlock"));
        Assert.False(Player.IsUnlock(1));

        Click("PlayerRight", 0.3f);
        // The result is set again because the picker runs its own ad after the shop's Unlock
        // button.
        Advertisement.NextResult = result;
        Click("PlayerVideoAd", 0.3f);
        Assert.True(Shown("PlayerVideoAd"));
        Assert.False(Player.IsUnlock(1));
        Assert.False(Shown("OK"));
        // Only the not-available case writes text into PlayerAdResult. A skipped or failed ad
        // leaves it empty, even though the shop notices differ.
        Assert.Equal(result == null ? "AD IS NOT AVAILABLE" : "", Text("PlayerAdResult"));
    }

    [Fact]
    public void OkOnlyWhenBothSelectedSkinsAreUnlocked()
    {
        // OK needs both pickers on unlocked skins. Moving only the flyer onto a locked skin hides
        // OK, and moving back shows it again with its image enabled.
        Load("Shop", 1f);
        Click("FlyerRight", 0.3f);                                // player unlocked, flyer locked
        Assert.False(Shown("OK"));
        Assert.Equal("YOU CAN VIEW AD TO UNLOCK", Text("Info"));
        Click("FlyerLeft", 0.3f);                                 // both unlocked again
        Assert.True(Shown("OK"));
        Assert.True(Find<Image>("OK").enabled);
        Assert.False(Shown("Info"));
    }

    [Fact]
    public void ListenerOfALeftSceneIsDropped()
    {
        // A listener registered during the first shop load gets no event after MenuScene and a
        // second shop load, while the new scene's own HUD still reacts.
        Load("Shop", 1f);
        int heard = 0;
        new GameObject("Ear").AddComponent<Ear>().RegisterListener(EventID.SelectCharacter, (c, p) => heard++);
        Load("MenuScene");
        Load("Shop", 1f);
        Click("PlayerRight", 0.3f);
        Assert.Equal(0, heard);
        Assert.False(Shown("OK"));                                // the new HUD still hears it
    }

    [Fact]
    public void SaveMeIgnoresNegatives()
    {
        // A new profile starts with SaveMe at 5. A negative value is ignored and keeps the last
        // value, while 0 is accepted.
        var profile = new ProfileManager();
        Assert.Equal(5, profile.SaveMe);
        profile.SaveMe = -1;
        Assert.Equal(5, profile.SaveMe);
        profile.SaveMe = 0;
        Assert.Equal(0, profile.SaveMe);
        profile.SaveMe = -3;
        Assert.Equal(0, profile.SaveMe);
    }
}
