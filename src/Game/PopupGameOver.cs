/*
 * Game-over popup: shows the selected player skin, keeps the best completion percentage for the
 * current level, and offers home, replay and an ad-funded revive. Save Me only requests a video
 * ad. The revive happens in the onFinished handler, which replays with the save point kept and
 * counts one more helper use on the level.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class PopupGameOver : DotweenPopup
    {
        [SerializeField] protected Image m_Player;
        [SerializeField] protected Image m_Flyer;
        [SerializeField] protected Button m_HomeButton;
        [SerializeField] protected Button m_ReplayButton;
        [SerializeField] protected Button m_SaveMeButton;
        protected void Start()
        {
            m_HomeButton.onClick.AddListener(OnHome);
            m_ReplayButton.onClick.AddListener(OnReplay);
            m_SaveMeButton.onClick.AddListener(OnSaveMe);

            // Paired with the removals in OnDestroy, so the handlers live exactly as long as this
            // popup.
            Singleton<VideoAds>.Instance.onFailed += OnShowAdFailed;
            Singleton<VideoAds>.Instance.onFinished += OnShowAdSuccessed;
            Singleton<VideoAds>.Instance.onSkipped += OnShowAdSkipped;
        }
        public override void Show()
        {
            base.Show();
            m_Player.sprite = Singleton<SkinManager>.Instance.PlayerData.GetCurrentSelect().Icon;
            var hud = SingletonStatic<UICaller>.Instance.GetUI<PopupGameHud>();
            var levelHandler = Singleton<SkinManager>.Instance.Levels;
            var level = levelHandler.DataSelected();
            Debug.Log("hud.CurPercent: " + hud.CurPercent);
            // CurPercent is scaled and truncated, so 0.437 becomes 43. The stored value is
            // replaced and saved only when the new one is higher, so it keeps the best run.
            var percent = (int)(hud.CurPercent * 100f);
            if (level.Percent < percent)
            {
                level.Percent = percent;
                levelHandler.SaveItem();
            }
        }
        protected void OnHome()
        {
            StackSM.Hide();
            Singleton<UICommon>.Instance.SceneLoader.LoadScene(SceneName.MenuScene, true);
        }
        protected void OnReplay()
        {
            StackSM.Hide();
            // Resetting checkpoint info before ReplayGame restarts the level from the beginning,
            // unlike the revive path.
            SingletonStatic<GameController>.Instance.CheckPointInfo.OnReset();
            SingletonStatic<GameController>.Instance.ReplayGame();
        }
        protected void OnShowAdSuccessed()
        {
            StackSM.Hide();
            // Marking the save point instead of resetting it is what separates a revive from a
            // plain replay.
            SingletonStatic<GameController>.Instance.CheckPointInfo.IsSavePoint = true;
            SingletonStatic<GameController>.Instance.ReplayGame();
            var levelData = Singleton<SkinManager>.Instance.Levels;
            var level = levelData.DataSelected();
            // UseNumHelper counts revives on this level; SaveItem writes the change.
            level.UseNumHelper++;
            levelData.SaveItem();
        }
        protected void OnShowAdFailed()
        {
            var mess = "Your internet connection is lost";
            Singleton<UICommon>.Instance.Notify.ShowText(mess, 3f);
        }
        protected void OnShowAdSkipped()
        {
            var mess = "You skipped ads";
            Singleton<UICommon>.Instance.Notify.ShowText(mess, 3f);
        }
        protected void OnSaveMe()
        {
            Singleton<VideoAds>.Instance.ShowAd();
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            m_HomeButton.onClick.RemoveListener(OnHome);
            m_ReplayButton.onClick.RemoveListener(OnReplay);
            m_SaveMeButton.onClick.RemoveListener(OnSaveMe);

            Singleton<VideoAds>.Instance.onFailed -= OnShowAdFailed;
            Singleton<VideoAds>.Instance.onFinished -= OnShowAdSuccessed;
            Singleton<VideoAds>.Instance.onSkipped -= OnShowAdSkipped;
        }
    }
}
