/*
 * Asks the player for a store rating once enough levels have been played. A counter is kept under
 * the NUMOFLEVELPLAYED PlayerPrefs key, and CheckIfPromptRateDialogue adds one per call. A stored
 * -10 means never ask again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupRateUs : Game.DotweenPopup {

    [SerializeField]
    Button m_YesButton;
    [SerializeField]
    Button m_NoButton;
    [SerializeField]
    Button m_LatterButton;

    const string IOSLinkStore = "itms-apps://itunes.apple.com/app/idYOUR_APP_ID";
    const string AndroidLinkStore = "market://details?id=";

    [SerializeField]
    int m_NumberOfLevelPlayedToShowRateUs = 3;
    void Start () {
        m_YesButton.onClick.AddListener(OnClickedYes);
        m_NoButton.onClick.AddListener(OnClickedNo);
        m_LatterButton.onClick.AddListener(OnClickedLater);
	}
    void OnClickedYes()
    {
        Application.OpenURL(AndroidLinkStore + Application.identifier);
        // Yes and Later both store -10, which stops every later prompt.
        PlayerPrefs.SetInt("NUMOFLEVELPLAYED", -10);
        PlayerPrefs.Save();
        Hide();
    }

    void OnClickedLater()
    {
        PlayerPrefs.SetInt("NUMOFLEVELPLAYED", -10);
        PlayerPrefs.Save();
        Hide();
    }

    void OnClickedNo()
    {
        // No stores -9, so counting restarts: with the default of 3, the prompt returns on the
        // twelfth later check, since -9 plus 12 reaches 3.
        PlayerPrefs.SetInt("NUMOFLEVELPLAYED", -9);
        PlayerPrefs.Save();
        Hide();
    }

    public void CheckIfPromptRateDialogue()
    {
        var num = PlayerPrefs.GetInt("NUMOFLEVELPLAYED", 0);
        if (num == -10)
        {
            return;
        }
        else
        {
            num++;
            if (num >= m_NumberOfLevelPlayedToShowRateUs)
            {
                Show();
            }
            else
            {
                // The counter is saved only below the threshold. Once the threshold is reached,
                // the stored value stays put and every check shows the popup until a button stores
                // a new value.
                PlayerPrefs.SetInt("NUMOFLEVELPLAYED", num);
            }
            PlayerPrefs.Save();
        }
    }
}
