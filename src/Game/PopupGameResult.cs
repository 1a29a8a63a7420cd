/*
 * Level-complete popup. On Show it animates the earned stars, unlocks the next level when one
 * exists, marks the level at 100 percent and saves, then lets the rate prompt check whether to
 * appear. Next advances CurrentLevel behind the loading screen and replays.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class PopupGameResult : DotweenPopup
    {
        [SerializeField] protected Button m_HomeButton;
        [SerializeField] protected Button m_ReplayButton;
        [SerializeField] protected Button m_NextButton;
        [SerializeField] protected Image[] m_Stars;
        protected void Start()
        {
            m_HomeButton.onClick.AddListener(OnHome);
            m_ReplayButton.onClick.AddListener(OnReplay);
            m_NextButton.onClick.AddListener(OnNext);
            // Stars start fully transparent, so only earned ones fade in later.
            ResetColorStar();
        }
        protected void OnHome()
        {
            StackSM.Hide();
            Singleton<UICommon>.Instance.SceneLoader.LoadScene(SceneName.MenuScene, true);
        }
        protected void OnReplay()
        {
            StackSM.Hide();
            SingletonStatic<GameController>.Instance.CheckPointInfo.OnReset();
            SingletonStatic<GameController>.Instance.ReplayGame();
        }
        protected void OnNext()
        {
            StackSM.Hide();
            var loading = Singleton<UICommon>.Instance.Loading;
            // The level switch runs in the callback passed to Loading.Show, and the callback hides
            // the loading screen as its last step.
            loading.Show(() =>
            {
                Singleton<SkinManager>.Instance.Levels.CurrentLevel++;
                SingletonStatic<GameController>.Instance.CheckPointInfo.OnReset();
                SingletonStatic<GameController>.Instance.ReplayGame();
                loading.Hide();
            });
        }
        private void ResetColorStar()
        {
            for (int i = 0; i < m_Stars.Length; i++)
            {
                // Keeps each star's RGB and zeroes only its alpha.
                Color c = m_Stars[i].color;
                c.a = 0f;
                m_Stars[i].color = c;
            }
        }
        protected void StarAnimation()
        {
            ResetColorStar();
            var levelData = Singleton<SkinManager>.Instance.Levels;
            var level = levelData.DataSelected();
            var star = level.Star;
            var sequence = DOTween.Sequence();
            // Star must not exceed m_Stars.Length. Append queues each fade after the previous one,
            // Join runs the scale alongside it, and From makes the scale start at 5 and shrink to
            // the star's current scale; three stars take 1.5 seconds.
            for (int i = 0; i < star; i++)
            {
                sequence.Append(m_Stars[i].DOFade(1f, 0.5f));
                sequence.Join(m_Stars[i].transform.DOScale(5f, 0.5f).From());
            }
            sequence.Play();
        }
        public override void Show()
        {
            base.Show();
            StarAnimation();
            var level = Singleton<SkinManager>.Instance.Levels.CurrentLevel;
            var count = Singleton<SkinManager>.Instance.Levels.Count;
            var currentLevel = Singleton<SkinManager>.Instance.Levels.DataSelected();
            Debug.Log("level: " + level);
            Debug.Log("Count: " + count);
            // level is the zero-based current index: with 10 levels, level 8 unlocks level 9 and
            // enables Next, while level 9, the last, does neither.
            if (level < count - 1)
            {
                Singleton<SkinManager>.Instance.Levels.UnlockNext();
            }
            m_NextButton.interactable = level < count - 1;
            // Completing always records 100 percent, replacing the best partial value that
            // PopupGameOver keeps.
            currentLevel.Percent = 100;
            var levelData = Singleton<SkinManager>.Instance.Levels;
            levelData.SaveItem();
            Singleton<UICommon>.Instance.RateUs.CheckIfPromptRateDialogue();
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            m_HomeButton.onClick.RemoveListener(OnHome);
            m_ReplayButton.onClick.RemoveListener(OnReplay);
            m_NextButton.onClick.RemoveListener(OnNext);
        }
    }
}
