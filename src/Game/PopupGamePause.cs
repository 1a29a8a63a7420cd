/*
 * Pause popup with three exits, each closing the popup stack first: back to the menu scene,
 * restart the level with checkpoint info reset, or resume play.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class PopupGamePause : DotweenPopup
    {
        [SerializeField] protected Button m_HomeButton;
        [SerializeField] protected Button m_ResumeButton;
        [SerializeField] protected Button m_ReplayButton;
        protected void OnHome()
        {
            StackSM.Hide();
            Singleton<UICommon>.Instance.SceneLoader.LoadScene(SceneName.MenuScene, true);
        }
        protected void OnReplay()
        {
            StackSM.Hide();
            // Resetting checkpoint info makes ReplayGame restart from the level's start.
            SingletonStatic<GameController>.Instance.CheckPointInfo.OnReset();
            SingletonStatic<GameController>.Instance.ReplayGame();
        }
        protected void OnResume()
        {
            // Resume only hides the stack and hands back to GameController; no level or checkpoint
            // state is touched.
            StackSM.Hide();
            SingletonStatic<GameController>.Instance.ResumeGame();
        }
        protected void Start()
        {
            m_HomeButton.onClick.AddListener(OnHome);
            m_ResumeButton.onClick.AddListener(OnResume);
            m_ReplayButton.onClick.AddListener(OnReplay);
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            m_HomeButton.onClick.RemoveListener(OnHome);
            m_ResumeButton.onClick.RemoveListener(OnResume);
        }
    }
}
