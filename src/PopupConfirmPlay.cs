/*
 * Confirmation popup for the selected level's song. Show reads the selected level from SkinManager
 * and fills the title, artist, genre and mood texts, and the link buttons open that level's URLs.
 * Play loads the main scene, stops the effects sound and plays the confirm sound. Close pops the
 * popup stack.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupConfirmPlay : Game.DotweenPopup
{
    [Header("Button")]
	[SerializeField] private Button m_PlayButton;
    [SerializeField] private Button m_CloseButton;
	[SerializeField] private Button m_FbButton;
	[SerializeField] private Button m_TwitterButtton;
	[SerializeField] private Button m_SoundCloudButton;
	[SerializeField] private Button m_YoutubeButton;
    [Header("Song's infomation")]
	[SerializeField] private Text m_TitleSong;
	[SerializeField] private Text m_ArtistSong;
	[SerializeField] private Text m_GenreSong;
	[SerializeField] private Text m_MoodSong;
	[SerializeField] private AudioClip m_ConfirmSound;
	/// <summary>
	/// Set only in Show, so the link buttons and UpdateUI depend on Show having run first.
	/// </summary>
	private Game.SkinLevel m_Level;
    private void Start()
    {
		// Loads the level data that Show later reads through DataSelected.
		Game.Singleton<SkinManager>.Instance.Levels.Load();
        TSingleton<SoundManager>.Instance.PlayMusic(SoundType.BGMain, true);
        m_PlayButton.onClick.AddListener(OnPlay);
        m_CloseButton.onClick.AddListener(OnHide);
        m_FbButton.onClick.AddListener(OnFacebook);
        m_TwitterButtton.onClick.AddListener(OnTwitter);
        m_SoundCloudButton.onClick.AddListener(OnSoundCloud);
        m_YoutubeButton.onClick.AddListener(OnYoutube);
    }
	
	void OnYoutube()
	{
		Application.OpenURL(m_Level.UrlYouTube);
	}
	
	void OnTwitter()
	{
		Application.OpenURL(m_Level.UrlTwitter);
	}
	
	void OnSoundCloud()
	{
		Application.OpenURL(m_Level.UrlSoundCloud);
	}
	
	void OnFacebook()
	{
		Application.OpenURL(m_Level.UrlFacebook);
	}
	
	private void UpdateUI()
	{
		m_TitleSong.text= m_Level.TitleSound;
		m_ArtistSong.text= m_Level.Artist;
		m_GenreSong.text= m_Level.GenreSound;
		m_MoodSong.text= m_Level.MoodSound;
	}
    public override void Show()
    {
		base.Show();
        var levelData = Game.Singleton<SkinManager>.Instance.Levels;
        // Read on every Show, so the texts follow whichever level is selected at that moment.
        m_Level = levelData.DataSelected();
        UpdateUI();
    }
	
    private void OnHide()
    {
        // Closing goes through the shared StackSM.Hide, like the other popups' buttons.
        Game.StackSM.Hide();
    }
    private void OnPlay()
    {
		Game.Singleton<Game.UICommon>.Instance.SceneLoader.LoadScene(SceneName.MainScene, true);
		TSingleton<SoundManager>.Instance.SfxMusicStop();
		TSingleton<SoundManager>.Instance.PlayOneShot(m_ConfirmSound);
    }
	
    public override void OnDestroy()
    {
        base.OnDestroy();
        m_PlayButton.onClick.RemoveListener(OnPlay);
        m_CloseButton.onClick.RemoveListener(OnHide);
    }
}
