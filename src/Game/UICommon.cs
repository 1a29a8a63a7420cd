/*
 * Exposes the shared popups and scene loader set in the inspector; other code reaches the one
 * instance through Singleton<UICommon>.Instance, as SceneLoader does for Loading.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The UI shared by every scene.
    /// </summary>
    public class UICommon : Singleton<UICommon>
    {
        [SerializeField]
        protected PopupNotification m_Notify;
        [SerializeField]
        protected PopupLoading m_Loading;
        [SerializeField]
        protected PopupRateUs m_RateUs;
        [SerializeField]
        protected SceneLoader m_SceneLoader;
        public PopupNotification Notify { get { return m_Notify; } }
        public PopupLoading Loading { get { return m_Loading; } }
        public PopupRateUs RateUs { get { return m_RateUs; } }
        public SceneLoader SceneLoader { get { return m_SceneLoader; } }
    }
}
