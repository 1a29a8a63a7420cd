// MenuScene as the engine would load it: menu buttons, sound toggles, setting and about popups,
// promotion, spectrum visuals, and the parts the other scenes rest on.
using System;
using Game;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Menu()
    {
        // The kept objects come first, as in every scene.
        Kept();
        Camera();
        var canvas = Obj("Canvas").transform;
        Add<FacebookButton>("Facebook", canvas);
        Add<LikeButton>("Like", canvas);
        Add<MoreGame>("MoreGame", canvas);
        var mail = Add<SendMail>("SendMail", canvas);
        Add<Share>("Share", canvas);
        // Play leads to SelectLevel; the character button leads to Shop.
        Add<LoadSceneButton>("Play", canvas).sceneName = SceneName.SelectLevel;
        var select = Add<SelectCharacterButton>("SelectCharacter", canvas);
        select.sceneName = SceneName.Shop;
        select.player = Add<Image>("Player", select.transform);
        select.flyer = Add<Image>("Flyer", select.transform);
        Add<MenuScript>("Menu", canvas);
        Obj("Sound", canvas, typeof(Toggle), typeof(SoundButton));
        Obj("Music", canvas, typeof(Toggle), typeof(MusicButton));

        Transform root;
        var setting = Popup<PopupSetting>("PopupSetting", canvas, out root);
        Set(setting, "m_BtnClose", Btn("Close", root));
        Set(setting, "m_AnimShow", new AnimationClip { name = "SettingShow", length = 0.3f });
        Set(setting, "m_AnimHide", new AnimationClip { name = "SettingHide", length = 0.3f });
        Obj("MusicSlider", root, typeof(Slider), typeof(AudioSoundSlider));
        Obj("EffectSlider", root, typeof(Slider), typeof(EffectSoundSlider));
        // The Setting button binds setting.Show, so the popup has to be created before it. The
        // same holds for About below.
        Btn("Setting", canvas, setting.Show);

        var about = Popup<PopupAbout>("PopupAbout", canvas, out root);
        Set(about, "m_BtnClose", Btn("Close", root));
        Btn("Feedback", root, mail.SendEmail);
        Btn("About", canvas, about.Show);

        var promo = Popup<PopupPromotion>("PopupPromotion", canvas, out root);
        Set(promo, "m_ImagePromo", Add<Image>("PromoImage", root));
        Set(promo, "m_YesButton", Btn("PromoYes", root));
        Set(promo, "m_NoButton", Btn("PromoNo", root));
        // An unset PROMO_URL gives an empty url, never null.
        promo.url = Environment.GetEnvironmentVariable("PROMO_URL") ?? string.Empty;

        // Parts the menu does not open itself; they stand here so they can be called.
        Popup<PopupMenu>("PopupMenu", canvas, out root);
        Popup<PopupMessage>("PopupMessage", canvas, out root);
        var count = Popup<PopupCount>("PopupCount", canvas, out root);
        Set(count, "m_TextCount", Label("Count", root));
        Popup<PopupDownloader>("PopupDownloader", canvas, out root);
        var panel = Obj("PanelBase", canvas, typeof(Image), typeof(Animator)).AddComponent<PanelBase>();
        Obj("Root", panel.transform);
        // The image and animator are taken from the PanelBase object itself, added with it above.
        panel.imgParent = panel.GetComponent<Image>();
        panel.animator = panel.GetComponent<Animator>();

        // Spectrum visuals, each listening to the menu song.
        var song = Tone("MenuSong", 30f, 440f);
        var rhythm = Obj("SpectrumRhythm", null, typeof(AudioSource), typeof(SpectrumRhythm));
        // Eight band children are created under the rhythm object.
        for (int i = 0; i < 8; i++)
            Obj("Band" + i, rhythm.transform);
        var tint = Obj("SpectrumColor", null, typeof(AudioSource), typeof(SpriteRenderer), typeof(SpectrumRhythmColor)).GetComponent<SpectrumRhythmColor>();
        tint.render = tint.GetComponent<SpriteRenderer>();
        tint.minColor = new Color(0.2f, 0.2f, 0.8f);
        tint.maxColor = new Color(1f, 0.3f, 0.3f);
        // Both sources get the same looping clip and start together, so both visuals follow one
        // song.
        foreach (var src in new[] { rhythm.GetComponent<AudioSource>(), tint.GetComponent<AudioSource>() })
        {
            src.clip = song;
            src.loop = true;
            src.Play();
        }
        var spectrum = Obj("AudioSpectrum", null, typeof(AudioSpectrum)).GetComponent<AudioSpectrum>();
        var vis = Obj("Visualizer", null, typeof(Visualizer)).GetComponent<Visualizer>();
        var bars = Obj("Bars", vis.transform).transform;
        var fore = Obj("ForeGround", vis.transform).transform;
        // Twelve bars and twelve foreground pieces, paired by index.
        for (int i = 0; i < 12; i++)
        {
            Obj("Bar" + i, bars);
            Obj("Fore" + i, fore);
        }
        // The visualizer reads the spectrum created just above.
        Set(vis, "m_Spectrum", spectrum);
        Set(vis, "m_Bar", bars);
        Set(vis, "m_BarForeGround", fore);
    }
}
