/*
 * Drives one skin picker. The left and right buttons step the shared SkinData index, and each step
 * refreshes the icon, the position label and the lock state, then posts SelectCharacter so
 * listeners such as SelectHud react. A locked skin offers a video ad; when the ad finishes, the
 * current skin is unlocked and the view is redrawn. selectSkin is hidden from the inspector and
 * must be assigned before Start, which SelectHud does in Awake.
 */
using System;
using DG.Tweening;
using Game;
using Observer;
using UnityEngine;
using UnityEngine.UI;

public class SelectCharacter : MonoBehaviour
{
    public Button btnLeft;
    public Button btnRight;
    public Text txtIndex;
    [HideInInspector] public SkinData selectSkin;
    public Transform avatar;

    public GameObject viewVideoAd;
    public GameObject unlocked;

    public EffectActive effectUnlocked;
    public Text txtResultViewAd;
    private const string AD_NOT_AVAILABLE = "AD IS NOT AVAILABLE";
    private Tweener mTweenerScale;
    private bool m_IsCompleteAnim = true;

    public void Start()
    {
        effectUnlocked.gameObject.SetActive(false);
        UpdatePlayer(selectSkin.Index);
    }

    private void UpdatePlayer(int index)
    {
        // The index argument is not read; the view always follows selectSkin.Index. Label example:
        // index 2 of 5 skins shows "3 / 5".
        Skin skin = selectSkin.GetCurrentSelect();
        avatar.GetComponent<Image>().sprite = skin.Icon;
        string info = (selectSkin.Index + 1) + " / ";
        info += selectSkin.GetData().Length;
        txtIndex.text = info;

        // Play Anim
        m_IsCompleteAnim = false;
        avatar.gameObject.SetActive(true);
        avatar.DORestart();
        // Until this pop-in tween completes, MoveLeft and MoveRight ignore input.
        avatar.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.1f).From().OnComplete(() => { m_IsCompleteAnim = true; });

        // The first skin counts as unlocked even without a stored unlock.
        bool unlock = selectSkin.IsUnlock(selectSkin.Index) || selectSkin.Index == 0;
        viewVideoAd.SetActive(!unlock);
        unlocked.SetActive(unlock);

        this.PostEvent(EventID.SelectCharacter);
    }

    public void ViewVideoAd()
    {
        // Set before showing the ad, so the finish callback reaches the picker that asked for it.
        Singleton<VideoAds>.Instance.onFinished = onViewAdFinished;
        StateAd state = Singleton<VideoAds>.Instance.ShowAd();
        if (state == StateAd.NOT_VAILABLE)
        {
            adNotAvailable();
        }
    }

    private void adNotAvailable()
    {
        txtResultViewAd.text = AD_NOT_AVAILABLE;
        // Scale is reset to 1 first, so the text pops from 1.2 back to 1 on every failed attempt.
        txtResultViewAd.transform.localScale = Vector3.one;
        mTweenerScale = txtResultViewAd.transform.DOScale(1.2f, 0.3f).From();
        mTweenerScale.Restart(true);
    }

    private void onViewAdFinished()
    {
        TSingleton<SoundManager>.Instance.PlayOneShot(SoundType.Unlock);

        effectUnlocked.gameObject.SetActive(true);
        effectUnlocked.DeActive(2);
        selectSkin.Unlock(selectSkin.Index);
        UpdatePlayer(selectSkin.Index);
    }

    public void MoveLeft()
    {
        if (!m_IsCompleteAnim)
        {
            return;
        }

        selectSkin.Index--;
        UpdatePlayer(selectSkin.Index);
    }

    public void MoveRight()
    {
        if (!m_IsCompleteAnim)
        {
            return;
        }

        selectSkin.Index++;
        UpdatePlayer(selectSkin.Index);
    }
}
