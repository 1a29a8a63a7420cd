using System;
using System.IO;
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 12-15 (MenuScene) through the example's scenes, then the rules they rest on.</summary>
public class MenuTests : World
{
    /// <summary>
    /// A popup counts as shown while IsHided is false, checked on the single instance of that type
    /// in the scene.
    /// </summary>
    static bool Shown<T>() where T : Popup { return !One<T>().IsHided; }
    static SoundManager Sound { get { return TSingleton<SoundManager>.Instance; } }
    /// <summary>
    /// Keeps, in order, the log lines that begin with any given prefix. Trailing carriage returns
    /// are trimmed so prefix matches and exact comparisons hold whether lines end in \n or \r\n.
    /// </summary>
    string[] Lines(params string[] starts) { return Log.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => starts.Any(l.StartsWith)).ToArray(); }

    // ---- job 12 ----

    [Fact]
    public void MenuButtonsOpenTheirPagesLogTheirEventsAndLoadTheirScenes()
    {
        Load("MenuScene");
        Assert.NotNull(Find<Button>("Menu"));
        // Each link button logs its analytics event and then opens its url, in click order. Share
        // logs its event and then the share text, so the whole sequence is compared at once.
        foreach (var name in new[] { "Facebook", "Like", "MoreGame", "SendMail", "Share" })
            Click(name);
        Assert.Equal(new[]
        {
            "Analytics ClickButton button=Facebook", "OpenURL https://www.facebook.com/JalbelorStudioGame/",
            "Analytics LikeGame LikeGame=LikeGame", "OpenURL market://details?id=com.example.runner",
            "Analytics ClickButton button=MoreGame", "OpenURL market://search?q=pub:Sample+Studio",
            "Analytics ClickButton button=SendMail", "OpenURL mailto:feedback@studio.example?subject=Feedback&body=Request%20some%20features%3a%20%0a",
            "Analytics OnShare share=MainMenuShare",
            "Share DOWNLOAD GEOMETRY RUSH GAME: Runner #geometryrush https://play.google.com/store/apps/details?id=com.example.runner",
        }, Lines("Analytics", "OpenURL", "Share"));

        // Play leads to SelectLevel and SelectCharacter leads to Shop. MenuScene is reloaded
        // between the two clicks.
        Click("Play", 1f);
        Assert.Equal("SelectLevel", Host.ActiveScene);
        Load("MenuScene");
        Click("SelectCharacter", 1f);
        Assert.Equal("Shop", Host.ActiveScene);
    }

    // ---- job 13 ----

    [Fact]
    public void SoundTogglesSlidersAndSettingPopupsSetAndKeepTheVolumes()
    {
        Load("MenuScene");
        // Sound off sets the listener volume to 0 and saves SettingSound as 0. Music off and on
        // again sets the music volume to 0 and then back to 0.5.
        Click("Sound");
        Click("Music");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("SettingSound", 1));
        Assert.Equal(0f, Sound.SfxMusicVolume);
        Click("Music");
        Assert.Equal(0.5f, Sound.SfxMusicVolume);

        Click("Setting", 0.5f);
        Assert.True(Shown<PopupSetting>());
        // While the settings popup is open, slider values go straight into the sound manager's
        // music and effect volumes.
        Find<Slider>("MusicSlider").value = 0.3f;
        Find<Slider>("EffectSlider").value = 0.7f;
        Assert.Equal(0.3f, Sound.SfxMusicVolume);
        Assert.Equal(0.7f, Sound.SfxEffectVolume);
        Click("Close", 0.5f);
        Assert.False(Shown<PopupSetting>());

        Click("About", 0.5f);
        Assert.True(Shown<PopupAbout>());
        // Opening the about popup leaves the menu song playing.
        Assert.True(Sound.SfxMusic.isPlaying && Sound.SfxMusic.clip.name == "BGMain");
        Click("Close", 0.5f);
        Assert.False(Shown<PopupAbout>());

        // The volume is forced to 1 before the reload, so the 0 read after it can only come from
        // the saved sound setting.
        AudioListener.volume = 1f;
        Load("MenuScene");
        Assert.False(Find<Toggle>("Sound").isOn);
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Find<Toggle>("Music").isOn);
    }

    // ---- job 14 ----

    [Fact]
    public void RateUsShowsAtThePassThatReachesTheCountAndYesOpensTheStore()
    {
        // With 2 levels played already saved, passing level 1 is the third, which brings up the
        // prompt within 20 s. Yes opens the store page, hides the prompt and stores -10 as the
        // count.
        PlayerPrefs.SetInt("NUMOFLEVELPLAYED", 2);
        Load("MainScene");
        for (float t = 0; t < 20f && !Shown<PopupRateUs>(); t += Host.FrameTime)
            Host.Step();
        Click("RateYes", 1f);
        Assert.Contains("OpenURL market://details?id=com.example.runner", Log);
        Assert.False(Shown<PopupRateUs>());
        Assert.Equal(-10, PlayerPrefs.GetInt("NUMOFLEVELPLAYED"));
    }

    [Fact]
    public void RateUsCountsToThreeNoRestartsTheCountAndLaterStopsIt()
    {
        Load("MenuScene");
        // Each call counts one pass. The third shows the prompt. After No, eleven more passes do
        // not show it and the twelfth does. After Later, twenty passes never show it, and no store
        // page is opened at any point.
        Action<int> passes = n => { for (int i = 0; i < n; i++) One<PopupRateUs>().CheckIfPromptRateDialogue(); };
        passes(2);
        Assert.False(Shown<PopupRateUs>());
        passes(1);
        Assert.True(Shown<PopupRateUs>());
        Click("RateNo", 1f);
        Assert.False(Shown<PopupRateUs>());
        passes(11);
        Assert.False(Shown<PopupRateUs>());
        passes(1);
        Assert.True(Shown<PopupRateUs>());
        Click("RateLater", 1f);
        passes(20);
        Assert.False(Shown<PopupRateUs>());
        Assert.DoesNotContain("OpenURL", Log);
    }

    // ---- job 15 ----

    readonly string m_Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "promo-" + Guid.NewGuid().ToString("N"))).FullName;

    /// <summary>A file the test writes, as a file:// url.</summary>
    string Url(string name, byte[] bytes)
    {
        var path = Path.Combine(m_Dir, name);
        File.WriteAllBytes(path, bytes);
        return "file://" + path;
    }

    /// <summary>A PNG header (signature and IHDR) of 7 x 5 pixels.</summary>
    string Png()
    {
        return Url("img.png", new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 7, 0, 0, 0, 5, 8, 6, 0, 0, 0 });
    }

    static string Entry(string android, string ios, string image)
    {
        // One game entry as JSON, using the same image for portrait and landscape and an empty
        // icon. The arguments are inserted as they are.
        return "{\"name\":\"Other\",\"android_id\":\"" + android + "\",\"ios_id\":\"" + ios + "\",\"image_portrait\":\"" + image
            + "\",\"image_landscape\":\"" + image + "\",\"image_icon\":\"\"}";
    }

    string PromoList(bool enable, params string[] games)
    {
        // Each list gets a fresh file name, so cases written in one test never overwrite each
        // other.
        var json = "{\"enable\":" + (enable ? "true" : "false") + ",\"Data\":[" + string.Join(",", games) + "]}";
        return Url("promo" + Guid.NewGuid().ToString("N") + ".json", System.Text.Encoding.UTF8.GetBytes(json));
    }

    static void MenuWithPromo(string url)
    {
        // The variable is set before the load so that the menu loaded here uses this list.
        Environment.SetEnvironmentVariable("PROMO_URL", url);
        Load("MenuScene", 0.5f);
    }

    [Fact]
    public void PromotionShowsAnotherGameWithItsImageYesOpensItsStoreNoHides()
    {
        // A valid entry for another app shows the popup with the image's width of 7. Yes opens
        // that app's store page and hides the popup. On a second load, No hides it and opens
        // nothing, leaving one OpenURL line in all.
        var list = PromoList(true, Entry("com.other.game", "555", Png()));
        MenuWithPromo(list);
        Assert.True(Shown<PopupPromotion>());
        Assert.Equal(7, Find<Image>("PromoImage").sprite.texture.width);
        Click("PromoYes", 1f);
        Assert.Contains("OpenURL market://details?id=com.other.game", Log);
        Assert.False(Shown<PopupPromotion>());

        MenuWithPromo(list);
        Click("PromoNo", 1f);
        Assert.False(Shown<PopupPromotion>());
        Assert.Single(Lines("OpenURL"));
    }

    [Fact]
    public void PromotionShowsNothingWhenNoEntryIsLeftDisabledOrUnreachable()
    {
        var png = Png();
        // Each case breaks one condition: the entry is this app, one id is empty, the list is
        // disabled, the image file is missing, or the list file is missing. Every case must leave
        // the popup hidden, and at least one must log the connection message.
        var cases = new[]
        {
            Tuple.Create("this app", PromoList(true, Entry("com.example.runner", "555", png))),
            Tuple.Create("empty ios id", PromoList(true, Entry("com.other.game", "", png))),
            Tuple.Create("empty android id", PromoList(true, Entry("", "555", png))),
            Tuple.Create("enable false", PromoList(false, Entry("com.other.game", "555", png))),
            Tuple.Create("image missing", PromoList(true, Entry("com.other.game", "555", png + ".missing"))),
            Tuple.Create("bad url", "file://" + Path.Combine(m_Dir, "missing.json")),
        };
        foreach (var c in cases)
        {
            MenuWithPromo(c.Item2);
            Assert.True(One<PopupPromotion>().IsHided, c.Item1 + " shows the promotion");
        }
        Assert.Contains("Cannot connect to server", Log);
    }
}
