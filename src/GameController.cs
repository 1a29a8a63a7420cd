/*
 * Scene coordinator singleton. Start calls StartGame, which counts an attempt, applies the level
 * theme, then starts fresh or from a checkpoint, and finally sets the map end and the camera
 * limit. Update watches the player's x: it locks touch input near the camera and calls LevelPassed
 * once the player reaches the end. GameOver and LevelPassed freeze play, show an effect, and open
 * a popup one second later.
 */
using UnityEngine;
using DG.Tweening;
using Game;

public class GameController : Game.SingletonStatic<GameController>
{

    [SerializeField]
    protected PlayerManager m_Players;
    [SerializeField]
    protected BgHandler m_BgHandler;
    [SerializeField]
    protected CameraFollow m_MainCamera;
    [SerializeField]
    protected SpriteRenderer m_Ground;
    [SerializeField]
    protected Follow m_LineGround;
    [SerializeField]
    protected LevelLoader m_LevelLoader;
    [SerializeField]
    protected CameraHandler m_CameraHandler;
    [SerializeField]
    protected PoolAssets.Pools m_Pools;
    [SerializeField]
    protected bool m_IsTest;
    [SerializeField]
    protected EffectActive m_DeadEffect;
    [SerializeField]
    protected EffectActive m_Passedffect;

    public CheckPointInfo CheckPointInfo = new CheckPointInfo();

    public PlayerManager Players { get { return m_Players; } }
    public CameraHandler CameraHandler { get { return m_CameraHandler; } }
    public CameraFollow MainFollow { get { return m_MainCamera; } }
    public PoolAssets.Pools Pools { get { return m_Pools; } }
    public LevelLoader LevelLoader { get { return m_LevelLoader; } }


    public float EndMapPosX { get; private set; }
    public bool IsLevelPassed { get; set; }
    /// <summary>
    /// Passed to the camera as AmountX, so the camera follows only once the player's x is at least
    /// -3.
    /// </summary>
    float m_PointStartCameraFollowX = -3f;
    Vector3 m_PointPlayerStart = new Vector3(-10, 1.8f, 0);
    InputHandler m_Input;
    UICommon m_UICommon;

    public void Start()
    {
        m_Input = UICaller.Instance.GetUI<InputHandler>();
        m_UICommon = UICommon.Instance;
        Application.targetFrameRate = 60;
        m_DeadEffect.gameObject.SetActive(false);
        m_Passedffect.gameObject.SetActive(false);
        StartGame();
    }

    public void ReplayGame()
    {
        StartGame();
    }

    public void GameOver()
    {
        SoundManager.Instance.Pause = true;
        m_Players.Active = false;
        m_LevelLoader.IsActive = false;
        m_BgHandler.IsScrolling = false;
        var pos = m_Players.MainTransform.position;

        m_DeadEffect.transform.position = pos;
        m_DeadEffect.gameObject.SetActive(true);
        m_DeadEffect.DeActive(2f);
        // Invoke looks the method up by name, so this string must match ShowPopUpGameOver.
        Invoke("ShowPopUpGameOver", 1f);
    }

    protected void ShowPopUpGameOver()
    {
        StackSM.Show(UICaller.Instance.GetUI<PopupGameOver>(), true);
    }

    public void PauseGame()
    {
        SoundManager.Instance.Pause = true;
        m_Players.Main.IsRunning = false;
        m_BgHandler.IsScrolling = false;
    }

    public void ResumeGame()
    {
        SoundManager.Instance.Pause = false;
        m_Players.Main.IsRunning = true;
        m_BgHandler.IsScrolling = true;
    }

    public void LevelPassed()
    {
        var pos = m_Players.MainTransform.position;

        m_Passedffect.transform.position = pos + new Vector3(0, 1, 0);
        m_Passedffect.gameObject.SetActive(true);
        m_Passedffect.DeActive(2f);
        IsLevelPassed = true;
        m_Players.Active = false;
        m_BgHandler.IsScrolling = false;
        var levels = SkinManager.Instance.Levels;
        // Stars are 3 minus the helpers used, with a minimum of 1: 0 helpers give 3, 1 gives 2,
        // and 2 or more give 1. The Star setter ignores this once 3 is stored.
        levels.DataSelected().Star = Mathf.Max(1, 3 - levels.DataSelected().UseNumHelper);
        levels.SaveItem();
        Invoke("ShowPopUpFinished", 1f);

    }

    protected void ShowPopUpFinished()
    {
        var ui = UICaller.Instance.GetUI<PopupGameResult>();
        StackSM.Show(ui, true);
    }
    protected void Update()
    {
        if (m_IsTest)
            return;

        var playerPosX = m_Players.MainTransform.position.x;

        // Locks touch while the player is within 3 units left of the camera centre or anywhere to
        // its right.
        m_Input.TouchLocked = playerPosX + 3 > m_MainCamera.Pos.x;

        // The level counts as passed once x reaches EndMapPosX - 0.5. IsLevelPassed makes this
        // fire only once per run.
        var beforeEnd = playerPosX < EndMapPosX - 0.5f;
        if (!IsLevelPassed && !beforeEnd)
        {
            LevelPassed();
        }

    }

    private void PlayGame()
    {
        var skinLevel = SkinManager.Instance.Levels.DataSelected();
		m_Players.Switch<Player>();
        m_Players.PlayerLoader(m_PointPlayerStart, skinLevel.Config);
        m_MainCamera.Init(m_Players.MainTransform, m_PointStartCameraFollowX);
        // The ground line follows the camera, not the player.
        m_LineGround.Target = m_MainCamera.transform;
        SoundManager.Instance.PlayMusic(skinLevel.Sound, 0, false);
        m_LevelLoader.Loader();
        m_CameraHandler.Switch(CameraMode.CornerBottomLeft);

    }

    private void PlayGameFromCheckPoint()
    {
        var skinLevel = SkinManager.Instance.Levels.DataSelected();
        m_Players.Switch(CheckPointInfo.Player);
        var pos = m_LevelLoader.GetPos(CheckPointInfo.Id);
        m_Players.PlayerLoader(pos, skinLevel.Config);
        m_MainCamera.Init(m_Players.MainTransform, m_PointStartCameraFollowX);
        m_LineGround.Target = m_MainCamera.transform;
        // Recomputes the view edges after Init has moved the camera to the checkpoint spawn.
        m_MainCamera.UpdateMinMaxPos();
        var timeSound = CheckPointInfo.TimeSound;
        // Resumes the music 0.1 s past the saved time, but only when the saved time is above zero.
        if (timeSound > 0)
            timeSound += 0.1f;
        SoundManager.Instance.PlayMusic(skinLevel.Sound, timeSound, false);
        m_LevelLoader.Loader(CheckPointInfo.Id);
        m_CameraHandler.Switch(CheckPointInfo.CameraMode);
        // Clearing the flag means a later replay starts from the beginning unless a new save point
        // sets it again.
        CheckPointInfo.IsSavePoint = false;

        // Only checkpoints beyond id 0 wait for a tap and start paused.
        if (CheckPointInfo.Id > 0)
        {
            var ui = UICaller.Instance.GetUI<TapToStartHandler>();
            ui.Show();
            PauseGame();
        }
    }

    public void StartGame()
    {
        IsLevelPassed = false;
        m_LevelLoader.GetData();
        SoundManager.Instance.Pause = false;
        m_BgHandler.IsScrolling = true;
        LevelHandler levels = SkinManager.Instance.Levels;
        SkinLevel data = levels.DataSelected();
        // The attempt is counted and saved before play begins, so quitting mid-level still counts
        // it.
        data.Attempt++;
        levels.SaveItem();
        m_BgHandler.Theme = data.Theme;
        m_Ground.sprite = data.Theme.Ground;
        // Both conditions are needed; a save point with id 0 plays like a fresh start.
        if (CheckPointInfo.IsSavePoint && CheckPointInfo.Id > 0)
        {
            PlayGameFromCheckPoint();
        }
        else
        {
            PlayGame();
        }

        // Must come after the loader call in PlayGame or PlayGameFromCheckPoint. The camera may
        // follow one unit past the last map position.
        EndMapPosX = m_LevelLoader.LastPos().x;
        m_MainCamera.LimitMaxX = EndMapPosX + 1;
        PopupGameHud ui = UICaller.Instance.GetUI<PopupGameHud>();
        ui.Init();
    }
}
