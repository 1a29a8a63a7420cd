/*
 * Drives a skin-picker screen: each of the five category buttons loads one SkinData set from
 * SkinManager into the scroll view and restores that set's stored selection. The scroll view
 * reports the centred cell through the shared ScrollViewContext. An unlocked cell is selected at
 * once, while a locked one shows the unlock button, which plays a video ad. When VideoAds reports
 * the ad finished, the skin is unlocked a second later and a success effect plays. m_Data is the
 * currently shown category, and every handler reads it.
 */
using FancyScrollView;
using UnityEngine;
using UnityEngine.UI;


namespace Game
{
    public class CharacterHandler : MonoBehaviour
    {
       [SerializeField] private SkinScrollView m_ScrollView;
        [SerializeField] private Button m_PrevCellButton;
        [SerializeField] private Button m_NextCellButton;
        [SerializeField] private Button m_UnlockButton;
        [SerializeField] private LoadDataButton m_PlayerDataButton;
        [SerializeField] private LoadDataButton m_RollerDatalButton;
        [SerializeField] private LoadDataButton m_ZigZagerDataButton;
        [SerializeField] private LoadDataButton m_JumperButton;
        [SerializeField] private LoadDataButton m_FlyerDataButton;
        [SerializeField] private EffectActive m_EffectSuccessed;
        [SerializeField] private GameObject m_SelectEffect;
        [SerializeField] private Text m_SelectedItemInfo;
        /// <summary>
        /// Shared with the scroll view through UpdateData; it holds the centred index and the
        /// callbacks the view raises.
        /// </summary>
        private ScrollViewContext m_Context;
        private SkinData m_Data;
        private int m_CurrentSelectItem;
        /// <summary>
        /// Captured in OnShowAdFinished and read by OnUnloced. Keeping them apart from m_Data means
        /// a category switch during the delay leaves the unlock on the original set.
        /// </summary>
        private SkinData m_UnlockData;
        private int m_UnlockIndex;
        void Start()
        {
            TSingleton<SoundManager>.Instance.PlayMusic(SoundType.BGMain, true);
            m_EffectSuccessed.gameObject.SetActive(false);
            m_PrevCellButton.onClick.AddListener(OnPrevButton);
            m_NextCellButton.onClick.AddListener(OnNextButton);
            m_UnlockButton.onClick.AddListener(OnUnlockButton);
            m_FlyerDataButton.OnClickListener(OnFlyerDataLoader);
            m_PlayerDataButton.OnClickListener(OnPlayerDataLoader);
            m_RollerDatalButton.OnClickListener(OnRollerDataLoader);
            m_ZigZagerDataButton.OnClickListener(OnZigZagerDataLoader);
            m_JumperButton.OnClickListener(OnJumperDataLoader);
            // The context must exist before OnPlayerDataLoader, since UpdateData hands it to the
            // scroll view and writes its SelectedIndex; the player set is the one shown first.
            m_Context = new ScrollViewContext();
            m_Context.OnSelectedIndexChanged = OnSelectedIndexChanged;
            m_Context.OnBeginDrag = OnBeginDrag;
            OnPlayerDataLoader();
            // Ad results arrive only through these events; OnDestroy removes the same three
            // handlers.
            Singleton<VideoAds>.Instance.onFailed += OnShowAdFailed;
            Singleton<VideoAds>.Instance.onFinished += OnShowAdFinished;
            Singleton<VideoAds>.Instance.onSkipped += OnShowAdSkipped;
        }
        private void OnPrevButton()
        {
            SelectCell(m_Context.SelectedIndex - 1);
        }
        private void OnNextButton()
        {
            SelectCell(m_Context.SelectedIndex + 1);
        }
        /// <summary>
        /// Wraps out-of-range indices around the ends: with 6 cells, -1 becomes 5 and 6 becomes 0.
        /// With no cells, both wrap steps leave the index outside 0..count-1, so the final check
        /// skips the update.
        /// </summary>
        private void SelectCell(int index)
        {
            var cellCount = m_Data.GetData().Length;
            if (index < 0)
            {
                index = cellCount - 1;
            }
            if (index >= cellCount)
            {
                index = 0;
            }
            if (index >= 0 && index < cellCount)
            {
                m_ScrollView.UpdateSelection(index);
            }
        }
        private void OnSelectedIndexChanged(int index)
        {
            // Null until a loader has run, so callbacks raised before any data is loaded are
            // ignored.
            if (m_Data != null)
            {
                var cellCount = m_Data.GetData().Length;
                if (index < 0)
                {
                    index = cellCount - 1;
                }
                if (index >= cellCount)
                {
                    index = 0;
                }
                if (index >= 0 && index < cellCount)
                {
                    var isUnlockItem = m_Data.GetData()[index].IsUnlocked;
                    // The unlock button is shown and clickable only for a locked skin; an unlocked
                    // skin becomes the selection straight away.
                    m_UnlockButton.gameObject.SetActive(!isUnlockItem);
                    m_UnlockButton.enabled = !isUnlockItem;
                    if (isUnlockItem)
                    {
                        OnSelect();
                    }
                    m_SelectedItemInfo.text = $"Selected item info: index {index}";
                }
            }
        }
        private void OnSelect()
        {
            // Reads the index from the context rather than a parameter. Storing it in m_Data.Index
            // is what UpdateData restores when this category is loaded again.
            var index = m_Context.SelectedIndex;
            m_Data.Index = index;
            m_CurrentSelectItem = index;
            SelectCell(m_Context.SelectedIndex);
            m_SelectEffect.SetActive(true);
        }
        private void OnUnlockButton()
        {
            // Only starts the ad; the outcome comes back through OnShowAdFailed, OnShowAdSkipped
            // or OnShowAdFinished.
            Singleton<VideoAds>.Instance.ShowAd();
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
        private void OnShowAdFinished()
        {
            var mess = "New character was unloced";
            Singleton<UICommon>.Instance.Notify.ShowText(mess, 3f);
            m_UnlockData = m_Data;
            m_UnlockIndex = m_Context.SelectedIndex;
            // Invoke finds the method by this name string, so renaming OnUnloced without updating
            // the string stops the unlock from running, with no compile error.
            Invoke("OnUnloced", 1f);
        }
        private void OnUnloced()
        {
            m_UnlockButton.gameObject.SetActive(false);
            // The skin unlocked is the one centred when the ad finished; the cell centred now is
            // then refreshed, and selected only if it is unlocked.
            m_UnlockData.Unlock(m_UnlockIndex);
            OnSelectedIndexChanged(m_Context.SelectedIndex);
            m_EffectSuccessed.gameObject.SetActive(true);
            m_EffectSuccessed.Play();
            m_EffectSuccessed.DeActive(2f);
        }
        private void OnBeginDrag()
        {
            m_SelectEffect.SetActive(false);
            // Disabling the Button component blocks clicks mid-drag; OnSelectedIndexChanged turns
            // it back on when a locked cell is centred.
            m_UnlockButton.enabled = false;
            m_SelectedItemInfo.text = "Begin drag";
        }
        private void UpdateData()
        {
            // Gives the view the current category's cells, then centres the index that category
            // last stored: if RollerData.Index is 3, loading rollers opens on cell 3.
            m_ScrollView.UpdateData(m_Data.ToList(), m_Context);
            m_CurrentSelectItem = m_Data.Index;
            m_Context.SelectedIndex = m_CurrentSelectItem;
            m_ScrollView.UpdateSelection(m_Context.SelectedIndex);
        }
        /// <summary>
        /// Each loader swaps m_Data to one SkinManager set and marks only its own category button
        /// active before refreshing the view.
        /// </summary>
        private void OnFlyerDataLoader()
        {
            m_Data = Singleton<SkinManager>.Instance.FlyerData;
            m_FlyerDataButton.IsActive = true;
            m_PlayerDataButton.IsActive = false;
            m_RollerDatalButton.IsActive = false;
            m_ZigZagerDataButton.IsActive = false;
            m_JumperButton.IsActive = false;
            UpdateData();
        }
        private void OnPlayerDataLoader()
        {
            m_Data = Singleton<SkinManager>.Instance.PlayerData;
            m_FlyerDataButton.IsActive = false;
            m_PlayerDataButton.IsActive = true;
            m_RollerDatalButton.IsActive = false;
            m_ZigZagerDataButton.IsActive = false;
            m_JumperButton.IsActive = false;
            UpdateData();
        }
        private void OnRollerDataLoader()
        {
            m_Data = Singleton<SkinManager>.Instance.RollerData;
            m_FlyerDataButton.IsActive = false;
            m_PlayerDataButton.IsActive = false;
            m_RollerDatalButton.IsActive = true;
            m_ZigZagerDataButton.IsActive = false;
            m_JumperButton.IsActive = false;
            UpdateData();
        }
        private void OnZigZagerDataLoader()
        {
            m_Data = Singleton<SkinManager>.Instance.ZigZagerData;
            m_FlyerDataButton.IsActive = false;
            m_PlayerDataButton.IsActive = false;
            m_RollerDatalButton.IsActive = false;
            m_JumperButton.IsActive = false;
            m_ZigZagerDataButton.IsActive = true;
            UpdateData();
        }
        private void OnJumperDataLoader()
        {
            m_Data = Singleton<SkinManager>.Instance.JumperData;
            m_FlyerDataButton.IsActive = false;
            m_PlayerDataButton.IsActive = false;
            m_RollerDatalButton.IsActive = false;
            m_ZigZagerDataButton.IsActive = false;
            m_JumperButton.IsActive = true;
            UpdateData();
        }
        private void OnDestroy()
        {
            // Removing the handlers stops VideoAds from calling into this component after it is
            // destroyed.
            Singleton<VideoAds>.Instance.onFailed -= OnShowAdFailed;
            Singleton<VideoAds>.Instance.onFinished -= OnShowAdFinished;
            Singleton<VideoAds>.Instance.onSkipped -= OnShowAdSkipped;
        }
    }
}
