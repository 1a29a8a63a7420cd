/*
 * Drives MainScene and MenuScene frame by frame through the World base and asserts what a player
 * would see and what gets saved. The static helpers at the top re-read live state on every call:
 * the current runner from the GameController, popup visibility, UI texts, camera angles, music
 * time and the level JSON in PlayerPrefs. Play, Until and the RunTo, Tap, DieOnTrap and Pass
 * helpers step simulated time until a condition holds, so each test reads as a scripted run along
 * the x axis. The Job tests follow whole player journeys, and the later tests pin single rules:
 * attempts, stars, best percent, checkpoints and ad outcomes.
 */
using System;
using Game;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1-8 (MainScene) played through the example's scenes, then the rules they rest on.</summary>
public class PlayingTests : World
{
    // ---- the player's view ----

    static GameController Gc { get { return One<GameController>(); } }
    /// <summary>
    /// Re-read on every use, so after a mode zone swaps the character this returns the new one;
    /// Job8 relies on that when it checks Runner's type.
    /// </summary>
    static Character Runner { get { return Gc.Players.Main; } }
    /// <summary>
    /// Follows whichever character Runner currently returns, so positions stay comparable across
    /// character swaps.
    /// </summary>
    static Vector3 At { get { return Runner.transform.position; } }
    static LevelHandler Levels { get { return Singleton<SkinManager>.Instance.Levels; } }
    /// <summary>
    /// Negates IsHided on the first object of type T found in the world.
    /// </summary>
    static bool Shown<T>() where T : Popup { return !One<T>().IsHided; }
    static string Text(string name) { return Find<Text>(name).text; }
    /// <summary>
    /// Looked up by object name on each call, so it reflects camera zones applied since the last
    /// read.
    /// </summary>
    static Vector3 CameraAngles { get { return Host.Find("Main Camera").transform.eulerAngles; } }
    /// <summary>
    /// Playback position in seconds, used to check that the song pauses, restarts and resumes along
    /// with the run.
    /// </summary>
    static float Music { get { return SoundManager.Instance.SfxMusic.time; } }

    /// <summary>The level progress as saved in PlayerPrefs.</summary>
    [Serializable] public class SavedLevel { public int Percent, Attempt, Star, UseNumHelper; }
    /// <summary>
    /// JsonUtility maps JSON keys onto public fields by name, so these field names must match the
    /// saved keys exactly.
    /// </summary>
    [Serializable] public class SavedLevels { public int Index; public bool[] Unlocked; public SavedLevel[] Levels; }
    /// <summary>
    /// Parsed from PlayerPrefs anew on each read, so asserts see the latest save; callers should
    /// read it once into a local when checking several fields.
    /// </summary>
    static SavedLevels Saved { get { return JsonUtility.FromJson<SavedLevels>(PlayerPrefs.GetString("Levels")); } }

    /// <summary>Level n (0-based) selected and unlocked as the saved data would have it, then MainScene.</summary>
    static void Play(int level)
    {
        // Level 0 skips the menu because empty saved data already plays level 1, as Job1 shows.
        if (level > 0)
        {
            // MenuScene is loaded first so that Levels is read there; the level is unlocked before
            // it is made current.
            Host.LoadScene("MenuScene");
            Levels.Unlock(level);
            Levels.CurrentLevel = level;
        }
        Load("MainScene");
    }

    /// <summary>
    /// The timeout is simulated time: t grows by one FrameTime per Step. At a frame time of 0.02,
    /// 30 seconds allows at most 1500 steps. The loop stops as soon as done() is true, and done()
    /// is asserted once more so a timeout fails the test.
    /// </summary>
    static void Until(Func<bool> done, float seconds = 30f)
    {
        for (float t = 0; t < seconds && !done(); t += Host.FrameTime)
            Host.Step();
        Assert.True(done(), "timed out");
    }

    /// <summary>
    /// Runs until the runner's x reaches x. It does not stop exactly there, only at the first frame
    /// at or past it.
    /// </summary>
    static void RunTo(float x) { Until(() => At.x >= x); }
    static void Tap() { Assert.True(Host.Click("InputArea")); }
    static void TapAt(float x) { RunTo(x); Tap(); }
    /// <summary>
    /// Waits twice: first until the runner's object is deactivated, then for the game-over popup,
    /// which appears only after a delay.
    /// </summary>
    static void DieOnTrap() { Until(() => !Runner.gameObject.activeSelf); Until(Shown<PopupGameOver>); }
    static void Pass() { Until(() => Gc.IsLevelPassed); Until(Shown<PopupGameResult>); }

    /// <summary>
    /// Clicks pass 0 seconds before calling this, so the position check sees the state right after
    /// the reset, before any frame moves the runner.
    /// </summary>
    static void AssertFreshRun(string level)
    {
        Assert.Equal(-10f, At.x, 1);
        Assert.IsType<Player>(Runner);
        Assert.Equal("Level " + level, Text("Level"));
        // Half a second of running: the runner must have left -10 and the music must read 0.4 to
        // 0.6, which proves both restarted rather than resumed.
        Host.Run(0.5f);
        Assert.True(At.x > -8f && Runner.IsRunning, "the runner runs");
        Assert.InRange(Music, 0.4f, 0.6f);               // the song from its start
        Assert.False(Shown<PopupGameOver>() || Shown<PopupGameResult>() || Shown<PopupGamePause>() || Shown<TapToStartHandler>());
    }

    // ---- jobs ----

    [Fact]
    public void Job1_PlayLevelOneToTheResult()
    {
        // Only one frame is run so the start position can be checked: -10 plus one frame of
        // movement gives -9.9.
        Load("MainScene", Host.FrameTime);
        Assert.Equal(-9.9f, At.x, 2);                    // placed at (-10, 1.8), one frame run
        Assert.Equal(1.8f, At.y, 1);
        Host.Run(0.1f);
        Assert.Equal("Level 1", Text("Level"));
        Assert.Equal("0%", Text("Percent"));
        var layer = Host.Find("Layer1").transform.position.x;
        RunTo(30f);
        Assert.Equal("50%", Text("Percent"));
        var cam = Host.Find("Main Camera").transform.position.x;
        Assert.InRange(cam - At.x, 2f, 4f);
        Assert.Equal(cam, Host.Find("GroundLine").transform.position.x, 1);
        Assert.True(Host.Find("Layer1").transform.position.x < layer, "background scrolls");

        Until(() => Host.Find("PassedEffect") != null);
        Assert.InRange(At.x, 59.5f, 59.7f);
        Assert.False(Shown<PopupGameResult>());
        Host.Run(1.1f);
        Assert.True(Shown<PopupGameResult>());
        Assert.True(Find<Button>("Next").interactable);
        // Two more seconds so every star image has reached full alpha before it is checked.
        Host.Run(2f);
        foreach (var star in new[] { "Star1", "Star2", "Star3" })
            Assert.Equal(1f, Find<Image>(star).color.a, 2);
        var saved = Saved;
        Assert.True(saved.Unlocked[1]);
        Assert.Equal(100, saved.Levels[0].Percent);
        Assert.Equal(3, saved.Levels[0].Star);
        Assert.Equal(1, saved.Levels[0].Attempt);
        Assert.Equal(1, PlayerPrefs.GetInt("NUMOFLEVELPLAYED"));
    }

    [Fact]
    public void Job2_TapJumpsATrapAndTheNextTrapKills()
    {
        Play(1);
        // A tap at 7.6 clears the trap at 10, which kills the runner when no tap is given (see
        // BestPercentIsSavedOnlyWhenBetter).
        TapAt(7.6f);
        Host.Run(0.2f);
        Assert.True(At.y > 2f, "the player jumps");
        RunTo(12f);
        Assert.True(Runner.IsRunning);

        // The next trap stops the runner between 28 and 30; DeadEffect shows at once and the popup
        // about a second later.
        Until(() => !Runner.IsRunning);
        var x = At.x;
        Assert.InRange(x, 28f, 30f);
        Assert.NotNull(Host.Find("DeadEffect"));
        Assert.False(Shown<PopupGameOver>());
        Host.Run(1.1f);
        Assert.Equal(x, At.x);
        Assert.True(Shown<PopupGameOver>());
        Assert.Contains("hud.CurPercent", Log);
        // Percent is the death x over 56, truncated. At x = 29: 29 / 56 * 100 = 51.78, saved as
        // 51.
        Assert.Equal((int)(x / 56f * 100f), Saved.Levels[1].Percent);
    }

    [Fact]
    public void Job3_ReplayFromGameOverPauseAndResult()
    {
        Load("MainScene");                               // each past a save point
        RunTo(30f);
        Click("Pause");
        // 0 seconds so AssertFreshRun sees the state before a frame runs. The same check is then
        // made from the result popup and from game over.
        Click("Replay", 0f);
        AssertFreshRun("1");

        Pass();
        Click("Replay", 0f);
        AssertFreshRun("1");

        Play(1);
        TapAt(7.6f);
        DieOnTrap();
        Click("Replay", 0f);
        AssertFreshRun("2");
    }

    [Fact]
    public void Job4_PauseStopsRunnerBackgroundAndMusicUntilResume()
    {
        // After 3 s of running, pause must freeze position, background and music exactly, even
        // over a further second.
        Load("MainScene", 3f);
        Click("Pause");
        Assert.True(Shown<PopupGamePause>());
        float x = At.x, bg = Host.Find("Layer1").transform.position.x, music = Music;
        Host.Run(1f);
        Assert.Equal(x, At.x);
        Assert.Equal(bg, Host.Find("Layer1").transform.position.x);
        Assert.Equal(music, Music);

        Click("Resume", 1f);
        Assert.False(Shown<PopupGamePause>());
        // One second after resume the runner gains 5 to 7 units and the music about one second.
        Assert.InRange(At.x - x, 5f, 7f);
        Assert.True(Host.Find("Layer1").transform.position.x < bg);
        Assert.InRange(Music - music, 0.9f, 1.2f);
    }

    [Fact]
    public void Job5_SaveMeRevivesAtTheSavePoint()
    {
        Play(1);
        TapAt(7.6f);
        DieOnTrap();
        // The revive sets the runner back to the save point at 20 and counts one helper, both in
        // memory and in PlayerPrefs; the run waits for TapToStart.
        Click("SaveMe", 0.6f);
        Assert.False(Shown<PopupGameOver>());
        Assert.Equal(20f, At.x, 1);
        Assert.True(Shown<TapToStartHandler>());
        Assert.Equal(1, Levels.DataSelected().UseNumHelper);
        Assert.Equal(1, Saved.Levels[1].UseNumHelper);

        Click("TapToStart", 0.5f);
        Assert.False(Shown<TapToStartHandler>());
        Assert.InRange(At.x, 22f, 24f);
    }

    [Fact]
    public void Job6_NextLoadsTheNextLevelBehindTheLoadingScreen()
    {
        Load("MainScene");
        Pass();
        Click("Next", 0.6f);
        Assert.True(Shown<PopupLoading>());
        Assert.False(Shown<PopupGameResult>());
        // The loading popup must close within 3 s, with level index 1 current, saved as the index,
        // and counted as its first attempt.
        Until(() => !Shown<PopupLoading>(), 3f);
        Assert.Equal(1, Levels.CurrentLevel);
        Assert.Equal(1, Saved.Index);
        Assert.Equal(1, Saved.Levels[1].Attempt);
        Assert.InRange(At.x, -10f, 0f);
        Assert.Equal("Level 2", Text("Level"));
    }

    [Fact]
    public void Job7_HomeFromGameOverPauseAndResult()
    {
        // Shared check for the Home button from the result popup, the pause popup and game over;
        // each must show loading and then reach MenuScene.
        Action home = () =>
        {
            Click("Home");
            Assert.True(Shown<PopupLoading>());
            Until(() => Host.ActiveScene == "MenuScene", 3f);
            Assert.NotNull(Host.Find("Play"));
        };
        Load("MainScene");
        Pass();
        home();

        Load("MainScene");
        Click("Pause");
        home();

        Play(1);
        DieOnTrap();
        home();
    }

    [Fact]
    public void Job8_ModeZonesTurnTheRunnerAndTheCamera()
    {
        Play(2);
        var skins = Singleton<SkinManager>.Instance;
        // Waits until the character type changes, then checks that it stands within 1.2 units
        // before the zone's x and wears the icon of that mode's selected skin.
        Action<float, Type, SkinData> zone = (x, type, set) =>
        {
            Until(() => Runner.GetType() == type);
            Assert.InRange(At.x, x - 1.2f, x);         // placed where the last one stood
            Assert.Same(set.GetCurrentSelect().Icon, Runner.GetComponent<SpriteRenderer>().sprite);
        };
        zone(10f, typeof(Baller), skins.RollerData);
        // The Baller's tap flips gravity, so by 16.8 it must be above y 3.
        TapAt(14f);                                      // gravity flips: it falls upward
        RunTo(16.8f);
        Assert.IsType<Baller>(Runner);
        Assert.True(At.y > 3f, "the baller flips");
        zone(18f, typeof(Player), skins.PlayerData);
        zone(28f, typeof(Flyer), skins.FlyerData);
        TapAt(30f);
        Host.Run(0.3f);
        var y = At.y;
        // A second tap while airborne must lift the Flyer more than one unit in 0.3 s.
        Tap();                                           // flaps again in the air
        Host.Run(0.3f);
        Assert.True(At.y > y + 1f, "the flyer flaps in the air");
        zone(36f, typeof(Player), skins.PlayerData);
        zone(44f, typeof(ZigZager), skins.ZigZagerData);
        TapAt(46f);                                      // turns its slope upward
        Host.Run(0.5f);
        Assert.InRange(At.y, 3f, 5f);
        zone(52f, typeof(Player), skins.PlayerData);
        // The camera stays unrotated until about 60, where it turns to (180, 180, 0) just before
        // the level ends.
        Assert.Equal(Vector3.zero, CameraAngles);
        RunTo(60.5f);
        Assert.Equal(new Vector3(180, 180, 0), CameraAngles);
        Pass();
    }

    // ---- rules ----

    [Fact]
    public void CheckpointResumeKeepsSavePointCharacterMusicAndCameraUntilReplay()
    {
        Play(1);
        // Spawns a camera-reversing zone at 15, so the camera is already flipped when the save
        // point at 20 is passed.
        Gc.Pools.Spawn("CamReverseXZ", new Vector3(15, 1, 0));  // a camera zone before the save point
        TapAt(7.6f);
        RunTo(20f);
        var music = Music;
        Assert.Equal(new Vector3(180, 180, 0), CameraAngles);
        TapAt(27.6f);
        RunTo(40f);
        Assert.IsType<Tapper>(Runner);
        DieOnTrap();                                     // at 46, as the Tapper

        Click("SaveMe", 0f);
        Assert.Equal(20f, At.x, 1);
        Assert.IsType<Player>(Runner);
        Assert.InRange(Music - music, 0.08f, 0.1f);      // from the save point's time (one frame before) + 0.1
        Assert.Equal(new Vector3(180, 180, 0), CameraAngles);
        Assert.True(Shown<TapToStartHandler>());
        // While waiting for TapToStart, both position and music stay frozen for a full second.
        Host.Run(1f);
        Assert.Equal(20f, At.x, 1);
        Assert.InRange(Music - music, 0.08f, 0.1f);
        Click("TapToStart", 1f);
        Assert.InRange(At.x, 25f, 27f);
        Assert.InRange(Music, music + 1f, music + 1.3f);

        // The second death uses the same save point, and the helper count rises to 2.
        DieOnTrap();                                     // at 30: the same save point again
        Click("SaveMe");
        Assert.Equal(20f, At.x, 1);
        Assert.Equal(2, Saved.Levels[1].UseNumHelper);
        Click("TapToStart");
        DieOnTrap();

        // Replay clears the checkpoint and restores the unrotated camera, so a death at 10 comes
        // before any save point.
        Click("Replay");                                 // back to the start, checkpoint gone
        Assert.Equal(Vector3.zero, CameraAngles);
        DieOnTrap();                                     // at 10, before any save point
        // With no save point reached, SaveMe restarts the level from the start, yet the helper is
        // still counted, making 3.
        Click("SaveMe", 0f);
        AssertFreshRun("2");
        Assert.Equal(3, Saved.Levels[1].UseNumHelper);
    }

    [Fact]
    public void AttemptCountsEveryRunOfTheSelectedLevel()
    {
        Play(1);
        // Loading the level counts the first attempt; a replay and a reload from the menu each add
        // one, and level 0 stays at 0.
        Assert.Equal(1, Saved.Levels[1].Attempt);
        DieOnTrap();
        Click("Replay");
        Assert.Equal(2, Saved.Levels[1].Attempt);
        Click("Pause");
        Click("Home");
        Until(() => Host.ActiveScene == "MenuScene", 3f);
        Load("MainScene");
        Assert.Equal(3, Saved.Levels[1].Attempt);
        Assert.Equal(0, Saved.Levels[0].Attempt);
    }

    [Fact]
    public void StarsAreThreeLessHelpersAtLeastOne()
    {
        Play(1);
        TapAt(7.6f);
        DieOnTrap();
        Click("SaveMe");
        Click("TapToStart");
        TapAt(27.6f);
        TapAt(43.6f);
        Pass();
        Host.Run(2f);
        // One helper leaves 3 - 1 = 2 stars, so Star3 stays transparent.
        Assert.Equal(2, Saved.Levels[1].Star);
        Assert.Equal(1f, Find<Image>("Star2").color.a, 2);
        Assert.Equal(0f, Find<Image>("Star3").color.a, 2);

        // Three helpers give 3 - 3 = 0, which is raised to one star.
        Play(2);                                         // three helpers on level 3: one star
        for (int i = 0; i < 3; i++)
        {
            RunTo(23f);
            // A trap is spawned 3 units ahead after the save point at 22, so each death revives
            // there.
            Gc.Pools.Spawn("Trap", new Vector3(At.x + 3f, 1f, 0));   // past the save point at 22
            DieOnTrap();
            Click("SaveMe");
            Click("TapToStart");
        }
        Pass();
        Host.Run(2f);
        Assert.Equal(1, Saved.Levels[2].Star);
        Assert.Equal(1f, Find<Image>("Star1").color.a, 2);
        Assert.Equal(0f, Find<Image>("Star2").color.a, 2);
    }

    [Fact]
    public void BestPercentIsSavedOnlyWhenBetter()
    {
        Play(1);
        // A death near 10 saves about 16 percent; the later death near 30 raises it to 50 to 53.
        DieOnTrap();                                     // at 10
        var low = Saved.Levels[1].Percent;
        Assert.InRange(low, 15, 17);
        Click("Replay");
        TapAt(7.6f);
        DieOnTrap();                                     // at 30
        var best = Saved.Levels[1].Percent;
        Assert.InRange(best, 50, 53);
        Click("Replay");
        DieOnTrap();                                     // at 10 again
        // A worse run leaves the best value unchanged, both in PlayerPrefs and in the selected
        // level's data.
        Assert.Equal(best, Saved.Levels[1].Percent);
        Assert.Equal(best, Levels.DataSelected().Percent);
    }

    [Fact]
    public void NextUnlocksTheFollowingLevelAndIsDisabledOnTheLast()
    {
        Play(1);
        Assert.False(Saved.Unlocked[2]);
        TapAt(7.6f);
        TapAt(27.6f);
        TapAt(43.6f);
        Pass();
        Assert.True(Saved.Unlocked[2]);
        Assert.True(Find<Button>("Next").interactable);
        Click("Next");
        Until(() => Text("Level") == "Level 3", 3f);
        Pass();
        // Level index 2 is the last one here, so Next is disabled; clicking it loads nothing and
        // throws nothing.
        Assert.False(Find<Button>("Next").interactable);
        Click("Next", 1f);
        Assert.True(Shown<PopupGameResult>());
        Assert.False(Shown<PopupLoading>());
        Assert.Equal(2, Levels.CurrentLevel);
        Assert.Equal(100, Saved.Levels[2].Percent);
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void AdSkippedFailedOrUnavailableOnlyNotifies()
    {
        // Sets the result of the next ad, clicks SaveMe and expects only a notification: game over
        // stays and no helper is counted. It then runs 3.5 s before the next case.
        Action<ShowResult?, string> saveMe = (result, text) =>
        {
            Advertisement.NextResult = result;
            Click("SaveMe");
            Assert.True(Shown<PopupNotification>());
            Assert.Equal(text, Text("Notification"));
            Assert.True(Shown<PopupGameOver>());
            Assert.Equal(0, Levels.DataSelected().UseNumHelper);
            Host.Run(3.5f);
        };
        // The first case runs with an empty ads game id; SaveMe must then show the connection
        // message.
        Environment.SetEnvironmentVariable("ADS_GAME_ID", "");
        Play(1);
        DieOnTrap();
        saveMe(null, "Your internet connection is lost");

        Environment.SetEnvironmentVariable("ADS_GAME_ID", "1234567");
        // Reset and DeleteAll are repeated so that the second run starts from an empty world and
        // empty saved data, with the same game id the base constructor sets.
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Play(1);
        DieOnTrap();
        saveMe(ShowResult.Skipped, "You skipped ads");
        saveMe(ShowResult.Failed, "Your internet connection is lost");
    }
}
