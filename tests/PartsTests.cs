/*
 * Checks the building blocks the scenes use, each on objects of a loaded example scene. These
 * cover popups and their timing, the count and loading popups, the downloader, object pools, a
 * singleton kept across scenes, camera following and resizing, the looping background, the
 * spectrum visuals and the analytics log. Time is advanced by running the host for set spans of
 * seconds or single frames. Results are read back from transforms, components, private fields
 * through reflection, and the log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Game;
using PoolAssets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 16-20: parts the scenes rest on, called on the objects of the example's scenes.</summary>
public class PartsTests : World
{
    /// <summary>
    /// 5 × 16 / 9 ≈ 8.89 is half the width of a view 10 units high at 16:9, which matches the ±5 y
    /// limits checked below. The camera limit and background coverage checks compare against it.
    /// </summary>
    const float HalfWidth = 5f * 16f / 9f;
    static Transform Cam { get { return Host.Find("Main Camera").transform; } }
    static Transform Runner { get { return One<GameController>().Players.MainTransform; } }
    /// <summary>
    /// The first child of a popup or panel. Its active state shows whether the popup or panel is
    /// open.
    /// </summary>
    static GameObject RootOf(Component c) { return c.transform.GetChild(0).gameObject; }
    /// <summary>
    /// Visual bars and bands are read by their y scale only.
    /// </summary>
    static float BarY(string name) { return Host.Find(name).transform.localScale.y; }

    // ---- job 16: popups ----

    [Fact]
    public void PopupsShowAndHideAsTheyAreCalled()
    {
        Load("MenuScene");
        var note = Singleton<UICommon>.Instance.Notify;
        // The notification hides by itself. Shown for 1 s, it is visible at 0.5 s and hidden by
        // 1.7 s.
        note.ShowText("Saved", 1f);
        Host.Run(0.5f);
        Assert.True(!note.IsHided && Find<Text>("Notification").text == "Saved");
        Host.Run(1.2f);
        Assert.True(note.IsHided);

        // Both tweened popups finish within 0.6 s. Shown means the root is active and the canvas
        // group alpha is 1. Hidden means the root is inactive and alpha is 0.
        foreach (var popup in new DotweenPopup[] { One<PopupMessage>(), One<PopupMenu>() })
        {
            popup.Show();
            Host.Run(0.6f);
            Assert.True(!popup.IsHided && RootOf(popup).activeSelf && popup.GetComponent<CanvasGroup>().alpha == 1f, popup.name);
            popup.Hide();
            Host.Run(0.6f);
            Assert.True(popup.IsHided && !RootOf(popup).activeSelf && popup.GetComponent<CanvasGroup>().alpha == 0f, popup.name);
        }
        // A popup built by hand from an Image and one child root. Calling Hide right after Show,
        // with no time run, must leave it hidden with its root off.
        var bare = new GameObject("Bare");
        bare.AddComponent<Image>();
        new GameObject("BareRoot").transform.parent = bare.transform;
        var plain = bare.AddComponent<DotweenPopup>();          // no canvas group: shows and hides at once
        plain.Show();
        plain.Hide();
        Assert.True(plain.IsHided && !RootOf(plain).activeSelf);

        // The loading popup's callbacks run once a show or hide has ended. The hide is given 1.1
        // s.
        var loading = One<PopupLoading>();
        bool shown = false, hidden = false;
        loading.Show(() => shown = true);
        Host.Run(0.6f);
        Assert.True(shown && !loading.IsHided);
        loading.Hide(() => hidden = true);
        Host.Run(1.1f);
        Assert.True(hidden && loading.IsHided);

        // The panel starts closed. Show turns on its root and image at once and starts FadeIn.
        // Hide plays FadeOut but keeps the root active at 0.5 s, and turns it off by 1.1 s.
        var panel = One<PanelBase>();
        Assert.False(RootOf(panel).activeSelf);
        panel.Show();
        Assert.True(RootOf(panel).activeSelf && panel.imgParent.enabled && panel.animator.State == "FadeIn");
        panel.Hide();
        Host.Run(0.5f);
        Assert.True(RootOf(panel).activeSelf && panel.animator.State == "FadeOut");
        Host.Run(0.6f);
        Assert.False(RootOf(panel).activeSelf);
    }

    [Fact]
    public void CountDownAndCountUpStepOncePerSecondThenShowTheStartText()
    {
        Load("MenuScene");
        var count = One<PopupCount>();
        // Runs the same popup down from 3 and then up to 3. The callbacks read label through the
        // closure, so it only has to be set before the first step. Its starting text is put at the
        // front, so seen holds the start value, each step and then the completion text. One step
        // has passed at 1.5 s and all have passed by 3.1 s. The popup stays up then and is hidden
        // by 4.7 s.
        foreach (var down in new[] { true, false })
        {
            var seen = new List<string>();
            Text label = null;
            count.OnStepCounted = () => seen.Add(label.text);
            count.OnCompleted = () => seen.Add(label.text);
            if (down) count.CountDown(3); else count.CountUp(3);
            label = Find<Text>("Count");
            seen.Insert(0, label.text);
            Host.Run(1.5f);
            Assert.Equal(down ? "2" : "1", label.text);
            Host.Run(1.6f);
            Assert.Equal(down ? new[] { "3", "2", "1", "0", "START" } : new[] { "0", "1", "2", "3", "START" }, seen);
            Assert.False(count.IsHided);
            Host.Run(1.6f);
            Assert.True(count.IsHided);
        }
    }

    [Fact]
    public void LoadingDotsCycleWhileShownAndStopWhenTheTimedShowEnds()
    {
        Load("MenuScene");
        var loading = One<PopupLoading>();
        // A one-second timed show, sampled every frame for 1.4 s, keeping each change of text. The
        // dots go from one to three, then none, and round again. The popup is still up at 1.4 s
        // and hidden by 2.7 s, after which the text stops changing.
        loading.Show(1f, true);
        var text = Find<Text>("LoadingText");
        var seen = new List<string>();
        for (float t = 0; t < 1.4f; t += Host.FrameTime)
        {
            if (seen.Count == 0 || seen.Last() != text.text)
                seen.Add(text.text);
            Host.Step();
        }
        Assert.Equal(new[] { "Loading .", "Loading ..", "Loading ...", "Loading ", "Loading ." }, seen);
        Assert.False(loading.IsHided);
        Host.Run(1.3f);
        Assert.True(loading.IsHided);
        var last = text.text;
        Host.Run(1f);
        Assert.Equal(last, text.text);
    }

    [Fact]
    public void DownloaderIsTrueForAnExistingFileAndFalseForAMissingOne()
    {
        Load("MenuScene");
        var file = Path.Combine(Path.GetTempPath(), "dl-" + Guid.NewGuid().ToString("N"));
        File.WriteAllText(file, "data");
        string found = "file://" + file, missing = found + ".missing";
        var dl = One<PopupDownloader>();
        var all = new List<bool>();
        // A single-url call reports true for an existing file and false for a missing one. The
        // list form reports each url to the step callback, then one overall result that is false
        // when any url failed. [found, missing, found] gives steps true, false, true and false
        // overall. [found, found] gives true, true and then true.
        dl.Downloader(found, all.Add);
        dl.Downloader(missing, all.Add);
        Host.Run(0.1f);
        Assert.Equal(1f, dl.Percent);
        var steps = new List<bool>();
        dl.Downloader(new[] { found, missing, found }, steps.Add, all.Add);
        Host.Run(0.1f);
        dl.Downloader(new[] { found, found }, steps.Add, all.Add);
        Host.Run(0.1f);
        Assert.Equal(new[] { true, false, true, true, true }, steps);
        Assert.Equal(new[] { true, false, false, true }, all);
    }

    // ---- job 17: pools ----

    [Fact]
    public void MainScenePoolsFindMergeSpawnAndDespawnTiles()
    {
        Load("MainScene");
        var pools = One<Pools>();
        // The MainScene pools hold nine tile prefabs. Merging a new key makes its prefab findable
        // by name and by key, and raises the total to ten.
        Assert.Equal(9, pools.GetPrefabs("Tiles").Count);
        Assert.Equal("Trap", pools.Search("Trap").name);
        var spark = new GameObject("Spark") { IsPrefab = true };
        pools.Merge(new List<TypePool> { new TypePool { keyName = "Fx", lstPrefab = { new StructPrefab { total = 1, prefab = spark } } } });
        Assert.Same(spark, pools.Search("Spark"));
        Assert.Equal(new[] { spark }, pools.GetPrefabs("Fx"));
        Assert.Equal(10, pools.GetAllPrefabs().Count);

        var trap = pools.Spawn("Trap", new Vector3(1, 2, 0));
        Assert.True(trap.gameObject.activeSelf && trap.transform.position == new Vector3(1, 2, 0));
        pools.Despawn(trap.transform);
        Host.Step();
        Assert.False(trap.gameObject.activeSelf);
        // SetInfo is called again after the collider is added, so GetCollider returns that new
        // collider.
        var solid = trap.gameObject.AddComponent<Collider>();
        trap.SetInfo(trap.gameObject);
        Assert.Same(solid, trap.GetCollider<Collider>());

        Load("MenuScene");                                       // a pool of none grows from its prefab
        // The holder is inactive while a pool with a total of 0 is merged and is activated
        // afterwards. Spawn must then build an object from the prefab.
        var holder = new GameObject("FxPools");
        holder.SetActive(false);
        var empty = holder.AddComponent<Pools>();
        empty.Merge(new List<TypePool> { new TypePool { keyName = "Fx", lstPrefab = { new StructPrefab { total = 0, prefab = spark } } } });
        holder.SetActive(true);
        Assert.True(empty.Spawn("Spark").gameObject.activeSelf);
    }

    [Fact]
    public void AFullPoolGrowsAndDespawnedObjectsComeBackInOrder()
    {
        Load("MainScene");
        var pools = One<Pools>();
        Func<int> active = () => pools.GetComponentsInChildren<ObjectPool>(true).Count(o => o.gameObject.activeSelf);
        Assert.True(active() > 0);
        // DespawnAll turns off every pooled object. Taking all n children of the trap holder gives
        // n distinct objects. One more spawn adds a new object, growing the holder to n + 1 and
        // leaving the others active.
        pools.DespawnAll();
        Assert.Equal(0, active());

        var first = pools.Spawn("Trap");
        var holder = first.parentInPool;
        int n = holder.childCount;
        var inUse = new List<ObjectPool> { first };
        for (int i = 1; i < n; i++)
            inUse.Add(pools.Spawn("Trap"));
        Assert.Equal(n, inUse.Distinct().Count());
        var grown = pools.Spawn("Trap");
        Assert.DoesNotContain(grown, inUse);
        Assert.True(grown.gameObject.activeSelf && inUse.All(o => o.gameObject.activeSelf));
        Assert.Equal(n + 1, holder.childCount);

        grown.transform.parent = Cam;
        // A 0.5 s delayed despawn keeps the object active at 0.3 s and turns it off by 0.6 s. It
        // also returns the object to its holder after it was reparented to the camera, and the
        // next spawn reuses it.
        pools.Despawn(grown, 0.5f);
        Host.Run(0.3f);
        Assert.True(grown.gameObject.activeSelf);
        Host.Run(0.3f);
        Assert.False(grown.gameObject.activeSelf);
        Assert.Same(holder, grown.transform.parent);
        Assert.Same(grown, pools.Spawn("Trap"));

        // Despawning by name turns off every trap. The next spawn returns the first one again
        // without growing the holder.
        pools.Despawn("Trap");
        Assert.DoesNotContain(inUse.Concat(new[] { grown }), o => o.gameObject.activeSelf);
        Assert.Same(first, pools.Spawn("Trap"));
        Assert.Equal(n + 1, holder.childCount);
    }

    [Fact]
    public void ASingletonFoundBeforeItWakesIsKeptAcrossScenes()
    {
        UnityEngine.Object.Destroy(new GameObject("Map").AddComponent<ListItemMap>().gameObject);   // woke with Single
        Host.Step();
        ListItemMap map = null;
        // The scene registered here creates a map and reads Instance before that object has woken,
        // expecting the new object back. After the move to MenuScene, the object must still exist.
        Host.RegisterScene("MapScene", () =>
        {
            map = new GameObject("Map").AddComponent<ListItemMap>();
            Assert.Same(map, ListItemMap.Instance);                  // read before its Awake
        });
        Load("MapScene");
        Load("MenuScene");
        Assert.True(map != null);
    }

    // ---- job 18: camera and background ----

    [Fact]
    public void CameraFollowsTheRunnerGroundFollowsTheCameraModesTurnItAndResizeFitsTheBackground()
    {
        Load("MainScene", 3f);
        // After 3 s the camera sits 3 units ahead of the runner, at height 3 and z -10, with the
        // ground line under its x.
        Assert.Equal(Runner.position.x + 3f, Cam.position.x, 3);
        Assert.Equal(new Vector3(Cam.position.x, 3f, -10f), Cam.position);
        Assert.Equal(Cam.position.x, Host.Find("GroundLine").transform.position.x, 3);

        var handler = One<CameraHandler>();
        // Each mode sets a fixed rotation: top-right turns 180° about both x and y, and
        // bottom-right turns only about y.
        handler.Switch(CameraMode.CornerTopRight);
        Assert.Equal(new Vector3(180, 180, 0), Cam.eulerAngles);
        handler.Switch(CameraMode.CornerBottomRight);
        Assert.Equal(new Vector3(0, 180, 0), Cam.eulerAngles);
        Assert.Equal(CameraMode.CornerBottomRight, handler.Mode);

        // Fitting without pinning to the bottom, to a background 20 units wide, gives an
        // orthographic size of 20 / (16/9) / 2 = 5.625.
        Resize(false);
        Assert.Equal(20f / (16f / 9f) / 2f, Cam.GetComponent<Camera>().orthographicSize, 3);
    }

    /// <summary>A ResizeCamera on the MainScene camera fitting it to the first background piece.</summary>
    static void Resize(bool fixPosBottom)
    {
        // The component is set up, given one frame to act, and then destroyed.
        var resize = Cam.gameObject.AddComponent<ResizeCamera>();
        resize.myCamera = Cam.GetComponent<Camera>();
        resize.bgResize = Find<SpriteRenderer>("Piece0");
        resize.fixPosBottom = fixPosBottom;
        Host.Step();
        UnityEngine.Object.Destroy(resize);
    }

    [Fact]
    public void CameraLimitsFollowItsPositionTheFocusAreaTrailsTheRunnerAndLimitMaxXStopsIt()
    {
        Load("MainScene", 2f);
        var follow = One<CameraFollow>();
        // The x limits sit half a view either side of the camera, shifted right by 0.5, and the y
        // limits sit 5 above and below. At camera x the x limits are x − 8.39 and x + 9.39.
        Assert.Equal(Cam.position.x - HalfWidth + 0.5f, follow.MinPosX, 3);
        Assert.Equal(Cam.position.x + HalfWidth + 0.5f, follow.MaxPosX, 3);
        Assert.Equal(Cam.position.y - 5f, follow.MinPosY, 3);
        Assert.Equal(Cam.position.y + 5f, follow.MaxPosY, 3);

        // The focus area is private, so its edges are read by reflection. Its right edge matches
        // the runner's bounds, and it is 1 unit wide.
        var area = typeof(CameraFollow).GetField("m_FocusArea", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(follow);
        Func<string, float> edge = name => (float)area.GetType().GetField(name).GetValue(area);
        Assert.Equal(One<GameController>().Players.Main.Bounds.max.x, edge("right"), 3);
        Assert.Equal(1f, edge("right") - edge("left"), 3);

        // LimitMaxX is set 2 units past the current right limit, and the camera follows until it
        // reaches it. In the last 0.5 s the camera holds still while the runner moves over 2
        // units, leaving MaxPosX within 0.2 of the limit.
        float limit = follow.MaxPosX + 2f;
        follow.LimitMaxX = limit;
        Host.Run(1.5f);
        float x = Cam.position.x, runnerX = Runner.position.x;
        Host.Run(0.5f);
        Assert.Equal(x, Cam.position.x);
        Assert.True(Runner.position.x > runnerX + 2f);
        Assert.InRange(follow.MaxPosX, limit, limit + 0.2f);
    }

    [Fact]
    public void BackgroundLoopMovesTheLeftmostHiddenPieceToTheRightEndWithoutGaps()
    {
        Load("MainScene", 0f);
        var layer = Find<ScrollingRepeat>("Layer1").transform;
        // For 8 s, each frame's left edges of the three Layer1 pieces are compared with the frame
        // before. A piece that jumped right by over a unit was recycled and must now be rightmost.
        // The pieces stay 20 units apart and together cover the view from camera x − HalfWidth to
        // camera x + HalfWidth. At least two recycles must happen.
        var pieces = Enumerable.Range(0, 3).Select(i => layer.GetChild(i).GetComponent<SpriteRenderer>()).ToArray();
        int recycled = 0;
        for (float t = 0; t < 8f; t += Host.FrameTime)
        {
            var before = pieces.Select(p => p.bounds.min.x).ToArray();
            Host.Step();
            var x = pieces.Select(p => p.bounds.min.x).ToArray();
            var sorted = x.OrderBy(v => v).ToArray();
            for (int i = 0; i < 3; i++)
                if (x[i] > before[i] + 1f)
                {
                    recycled++;
                    Assert.Equal(sorted[2], x[i]);
                }
            Assert.Equal(20f, sorted[1] - sorted[0], 2);
            Assert.Equal(20f, sorted[2] - sorted[1], 2);
            Assert.True(sorted[0] <= Cam.position.x - HalfWidth && sorted[2] + 20f >= Cam.position.x + HalfWidth, "view not covered at " + t);
        }
        Assert.True(recycled >= 2, "recycled " + recycled);
    }

    // ---- job 19: sound visuals ----

    [Fact]
    public void MenuSpectrumVisualsMoveWithTheMenuSong()
    {
        Load("MenuScene", 0.5f);
        // Half a second into the menu song, at least one of eight bands is above 0.1 and all stay
        // within 0 to 2. The tint has left white, and at least one of ten bars is above 0.5.
        var bands = Enumerable.Range(0, 8).Select(i => BarY("Band" + i)).ToArray();
        Assert.Contains(bands, y => y > 0.1f);
        Assert.All(bands, y => Assert.InRange(y, 0f, 2f));
        var tint = One<SpectrumRhythmColor>();
        Assert.NotEqual(Color.white, tint.render.material.color);
        Assert.Contains(Enumerable.Range(0, 10), i => BarY("Bar" + i) > 0.5f);
    }

    [Fact]
    public void SpectrumVisualsAreComputedFromThePlayingAudioAndRestInSilence()
    {
        Load("MenuScene", 0.5f);
        var source = Host.Find("SpectrumRhythm").GetComponent<AudioSource>();
        var data = new float[64];
        // The same 64-value spectrum is read with a Hamming window before one step. Band i must
        // then be data[i] × 100, capped at 2: a value of 0.015 gives 1.5, and 0.03 gives 2.
        source.GetSpectrumData(data, 0, FFTWindow.Hamming);
        Host.Step();
        for (int i = 0; i < 8; i++)
            Assert.Equal(Math.Min(2f, data[i] * 100f), BarY("Band" + i), 3);
        // Expected bar scales come from AudioSpectrum's levels: level × 20 with a floor of 0.5. A
        // level of 0.01 gives 0.5 and 0.05 gives 1.
        var levels = One<AudioSpectrum>().Levels.Select(l => Math.Max(0.5f, l * 20f)).ToArray();
        var bars = Enumerable.Range(0, 10).Select(i => BarY("Bar" + i)).ToArray();
        var group = BarY("Bars");

        // With every audio source stopped, after 0.2 s the bands drop to 0, the tint keeps its
        // last colour and every bar rests at the 0.5 floor.
        foreach (var s in UnityEngine.Object.FindObjectsOfType<AudioSource>())
            s.Stop();
        var tint = One<SpectrumRhythmColor>().render.material.color;
        Host.Run(0.2f);
        Assert.All(Enumerable.Range(0, 8), i => Assert.Equal(0f, BarY("Band" + i)));
        Assert.Equal(tint, One<SpectrumRhythmColor>().render.material.color);
        // Visualizer: bar i shows level i; the group holding the bars keeps its own scale.
        Assert.Equal(1f, group);
        Assert.Equal(levels, bars, (x, y) => Math.Abs(x - y) < 1e-3f);
        Assert.All(Enumerable.Range(0, 10), i => Assert.Equal(0.5f, BarY("Bar" + i)));
    }

    // ---- job 20: analytics ----

    [Fact]
    public void EveryAnalyticsCallSendsItsEventWithItsParameters()
    {
        // Calls each analytics helper once, then compares the Analytics log lines against each
        // event name and its parameters in call order. Substring(10) cuts the "Analytics " prefix.
        // Numbers become suffixes, as in skin_3 and level_5.
        UnityAnalytics.OnGameOver(GameMode.TwoPlayer); UnityAnalytics.OnStartMatch(GameMode.Online); UnityAnalytics.OnClickButton("Play");
        UnityAnalytics.OnShare(GameMode.OnePlayer); UnityAnalytics.OnMainMenuShare(); UnityAnalytics.OnClickRateUs();
        UnityAnalytics.OnClickPromotion("Yes"); UnityAnalytics.BuyNoAds(); UnityAnalytics.LikeGame(); UnityAnalytics.RestoreIAP();
        UnityAnalytics.MoreGame(); UnityAnalytics.WatchVideoAds(3); UnityAnalytics.PassedLevel(5); UnityAnalytics.PlayerDead(5);
        Assert.Equal(new[]
        {
            "GameOver gamemode=TwoPlayer", "StartMatch gamemode=Online", "ClickButton button=Play", "OnShare share=OnePlayer",
            "OnShare share=MainMenuShare", "RateUs button=RateUs", "Promotion button=Yes", "BuyNoAds BuyNoAds=BuyNoAds",
            "LikeGame LikeGame=LikeGame", "RestoreIAP RestoreIAP=RestoreIAP", "MoreGame", "WatchVideoAds skin=skin_3",
            "PassedLevel levels=level_5", "PlayerDead PlayerDead=DeadLevel_5",
        }, Log.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith("Analytics ")).Select(l => l.Substring(10)));
    }
}
