/*
 * Builds a paged grid of level buttons and handles picking one. Awake reads the level count.
 * Create then lays out pages of pageRow × pageCol slots through PageGroupLevel, adds one
 * pagination marker per page and notes the highest unlocked index. JumpCurrentPage opens the
 * scroll snap on that page and puts the shared selection effect on that item. ItemLevel fills one
 * slot from its level data, and its Click moves the same effect, stores the level as current and
 * opens the play confirmation popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ItemLevel : MonoBehaviour
{

    [SerializeField]
    Image[] m_Stars;

    [SerializeField]
    Sprite m_StarOn, m_StarOff;

    [SerializeField]
    protected Text m_TxtHelper;
    public Text txtLevel, txtPercentFinished;
    public Image imgFinished;
    public Button btnLevel,bgLevel;
    public BaseAnimation m_AnimationButton;
    public GameObject objCommingSoon;
    public GameObject objLock;
    public Text txtAttempt;

    const string SUFFIX_PERCENT = "%";
    GameObject mSelectEffect;
    public int mIdLevel;


    // Init
    public void SetInfo(Game.SkinLevel levelInfo, GameObject selecteffect,
        bool isCommingSoon) {
        Debug.Log("Index: " + levelInfo.Index+ ": " + levelInfo.IsUnlocked);
        
        mIdLevel = levelInfo.Index;
        txtAttempt.text = levelInfo.Attempt.ToString();
        // The index is zero-based, so the label shows it plus one: index 0 reads "1".
        txtLevel.text = (mIdLevel + 1) + "";
        m_TxtHelper.text = levelInfo.UseNumHelper + "";
        txtPercentFinished.text = levelInfo.Percent + SUFFIX_PERCENT;
        objCommingSoon.SetActive(isCommingSoon);
        // Lock state drives several controls at once: a locked slot shows the lock, hides its
        // number, and disables both buttons and the button animation.
        objLock.SetActive(!levelInfo.IsUnlocked);
        txtLevel.gameObject.SetActive(levelInfo.IsUnlocked);
        btnLevel.interactable = levelInfo.IsUnlocked;
        // Percent is on a 0–100 scale, so 40 gives a fill of 0.4.
        imgFinished.fillAmount = levelInfo.Percent / 100f;
        bgLevel.interactable = levelInfo.IsUnlocked;
        mSelectEffect = selecteffect;
        m_AnimationButton.enabled = levelInfo.IsUnlocked;
        // Only the first Star entries are switched on, so Star must not exceed the length of
        // m_Stars.
        for (int i = 0; i < levelInfo.Star; i++) {
            m_Stars[i].sprite = m_StarOn;
        }
    }

    public void Click() {
         // One selection effect object is shared by every item, so reparenting it here takes it
         // away from whichever item held it. The 138 offset matches JumpCurrentPage.
         mSelectEffect.transform.SetParent(transform);
         mSelectEffect.transform.localScale = Vector3.one;
        mSelectEffect.transform.localPosition = new Vector3(0, 138, 0);

        var levelHandler = Game.Singleton<SkinManager>.Instance.Levels;
        levelHandler.CurrentLevel = mIdLevel;

        var popupConfirmPlay = Game.SingletonStatic<Game.UICaller>.Instance.GetUI<PopupConfirmPlay>();
        Game.StackSM.Show<PopupConfirmPlay>(popupConfirmPlay, true);        
    }
}

public class LevelTable : MonoBehaviour {
   public Transform content;
   public Transform pagination;
   public GameObject prefabPageGroup;
   public GameObject prefabItemPagination;
   public int pageRow,pageCol;
   int m_TotalLevel;

   public HorizontalScrollSnap scrollSnap;

   public GameObject selecteffect;
   public Transform contents;

   /// <summary>
   /// Highest unlocked level index found by Create. It stays 1 if no level is unlocked.
   /// </summary>
   int endlevelunlock = 1;
   public void Awake() {
        m_TotalLevel = Game.Singleton<SkinManager>.Instance.Levels.Count;
        // Create must run first, because it sets endlevelunlock and builds the page objects that
        // JumpCurrentPage indexes into.
        Create();
       
        Debug.Log("End level unlock: " + endlevelunlock);
        JumpCurrentPage();

    }

    void JumpCurrentPage() {
        // With 15 slots per page (3 × 5), endlevelunlock 17 gives page 1 and slot 2 within it.
        var currentIdGroup = (endlevelunlock / (pageRow * pageCol));
        scrollSnap.StartingScreen = currentIdGroup;
        int currentIndexItem = endlevelunlock % (pageRow * pageCol);

        Transform currentPageGroup = contents.GetChild(currentIdGroup).GetChild(0);
        Transform item = currentPageGroup.GetChild(currentIndexItem);
        selecteffect.transform.SetParent(item);
        selecteffect.transform.localScale = Vector3.one;
        selecteffect.transform.localPosition = new Vector3(0, 138, 0);

    }
        
    // Create pagination level
    public void Create() {
        // The page count rounds up: 32 levels at 15 per page gives 2 full pages and a remainder j
        // = 2, so 3 pages.
        int pageNum = (m_TotalLevel / (pageRow * pageCol));
        int j = m_TotalLevel % (pageRow * pageCol);
        if (j > 0)
        {
            pageNum++;
        }

        var levelHandler = Game.Singleton<SkinManager>.Instance.Levels;
        for (int i = 0; i < pageNum; i++)
        {
            GameObject page = Instantiate(prefabPageGroup);
            page.transform.SetParent(content);
            page.transform.localScale = Vector3.one;

            PageGroupLevel groupLevel = page.GetComponent<PageGroupLevel>();
            groupLevel.Init(pageCol);
            int pageCountItem = pageRow * pageCol;
            for (int k1 = 0; k1 < pageCountItem; k1++)
            {
                int id = i * pageCountItem + k1;
                // Slots past the real level count may have no data, so a default SkinLevel fills
                // them.
                Game.SkinLevel level = levelHandler.Data(id);
                if (level == null) {
                    level = new Game.SkinLevel();
                }
                // Ids ascend, so the last unlocked one seen is the highest.
                if (level.IsUnlocked) {
                    endlevelunlock = id;
                }
                level.Index = id;
                Debug.Log("level.Index: "+ id + " - Unlocked: "+ level.IsUnlocked);
                var isCommingSoon = false;
                var isLastPage = i == (pageNum - 1);
                // On a partial last page, slots at or past the remainder are marked coming soon.
                // In the 32-level example, ids 32 to 44 on page index 2 get the mark.
                if (isLastPage) {
                    if (j > 0 && k1 >= j) {
                        isCommingSoon = true;
                    }
                }
                groupLevel.CreateLevel(level, selecteffect, isCommingSoon);            
            }

            GameObject objPagination = Instantiate(prefabItemPagination);
            objPagination.transform.SetParent(pagination);
            objPagination.transform.localScale = Vector3.one;
        }
    }

}
