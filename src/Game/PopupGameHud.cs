/*
 * Shows the level number and the main player's progress through the level as a fill bar and a
 * rounded percentage. Start wires the pause button, zeroes the display, reads the level data,
 * loader and players in Init, then shows the popup. Update then recomputes the progress every
 * frame from the player's x position against the level's last position.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game
{
    public class PopupGameHud : DotweenPopup
    {
        [SerializeField]
        protected Text m_Percent;
        [SerializeField]
        protected Image m_Progress;
        [SerializeField]
        protected Text m_Level;

        [SerializeField]
        protected RectTransform m_InfoAnim;

        [SerializeField]
        protected Button m_PauseButton;

        protected const string NUM_0 = "0";
        protected const string LEVEL = "Level ";
        protected const string SUFFIX_PERCENT = "%";
        /// <summary>
        /// These are filled by Init; Update reads them every frame, and Start runs Init before the
        /// first Update.
        /// </summary>
        private LevelLoader m_LevelLoader;
        private PlayerManager m_Players;
        private float m_EndPosX;
        private float m_PlayerPosX;
        public float CurPercent
        {
            set;get;
        }
        public string LevelText
        {
            set
            {
                m_Level.text = LEVEL + value;
            }
        }
        public void Start()
        {
            m_PauseButton.onClick.AddListener(OnPause);
            m_Progress.fillAmount = 0;
            m_Percent.text = NUM_0 + SUFFIX_PERCENT;
            Init();
            Show();
        }

        public void Init()
        {
            var levelHandler = Singleton<SkinManager>.Instance.Levels;
            // The level index is shown plus one, so index 0 reads as Level 1.
            LevelText = (levelHandler.CurrentLevel + 1).ToString();
            m_LevelLoader = SingletonStatic<GameController>.Instance.LevelLoader;

            m_Players = SingletonStatic<GameController>.Instance.Players;
            // The end x is read once here and reused by every Update.
            m_EndPosX = m_LevelLoader.LastPos().x;
        }
        protected void OnPause()
        {
            var ui = SingletonStatic<UICaller>.Instance.GetUI<PopupGamePause>();
            // The pause popup is shown through StackSM before the game itself is paused.
            StackSM.Show(ui, true);
            SingletonStatic<GameController>.Instance.PauseGame();
        }


        protected void Update()
        {
            m_PlayerPosX = m_Players.Main.transform.position.x;
            // Progress is player x over end x: at x 45 with an end at 180 it is 0.25, shown as 25%
            // with a fill of 0.25.
            CurPercent = m_PlayerPosX / m_EndPosX;
            // The clamp keeps the bar at 0 before the start and at 1 past the end.
            CurPercent = Mathf.Clamp01(CurPercent);
            int percentNumber = Mathf.RoundToInt(CurPercent * 100);
            m_Percent.text = percentNumber.ToString() + SUFFIX_PERCENT;
            m_Progress.fillAmount = CurPercent;

        }
    }
}
