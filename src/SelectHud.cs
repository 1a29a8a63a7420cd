/*
 * Gates the confirm button on the character selection screen. Awake hands the player and flyer
 * SkinData from SkinManager to their pickers and subscribes to SelectCharacter, so each picker
 * change reruns updateUI. The OK button appears only when both current selections are unlocked;
 * otherwise a pulsing hint to watch an ad is shown.
 */
using System;
using DG.Tweening;
using Game;
using Observer;
using UnityEngine;
using UnityEngine.UI;

public class SelectHud : MonoBehaviour
{
    public GameObject btnBack;
    public Text textInfo;
    public GameObject btnOK;

    public Image imgButtonOK;
    [SerializeField] SelectCharacter m_PlayerPicker, m_FlyerPicker;

    private SkinData player;
    private SkinData flyer;

    private Tweener mTweenerScale;
    private Tweener mTweenerFade;

    private const string VIEW_AD_UNLOCK = "YOU CAN VIEW AD TO UNLOCK";

    private void Awake()
    {
        player = Singleton<SkinManager>.Instance.PlayerData;
        flyer = Singleton<SkinManager>.Instance.FlyerData;
        m_PlayerPicker.selectSkin = player;
        m_FlyerPicker.selectSkin = flyer;
        this.RegisterListener(EventID.SelectCharacter, updateUI);
    }

    public void updateUI(Component com, object param)
    {
        bool unlockPlayer = player.IsUnlock(player.Index);
        bool unlockFlyer = flyer.IsUnlock(flyer.Index);
        // Example: a player that is unlocked with a flyer that is locked gives false, which hides
        // OK and shows the hint.
        bool isUnlock = unlockPlayer && unlockFlyer;

        btnOK.SetActive(isUnlock);
        textInfo.gameObject.SetActive(!isUnlock);
        if (!isUnlock)
        {
            imgButtonOK.DOFade(0, 0.3f);
            imgButtonOK.enabled = false;
            textInfo.text = VIEW_AD_UNLOCK;
            // Reset to full size so From() pulses from 1.2 back to 1 each time.
            textInfo.transform.localScale = Vector3.one;
            mTweenerScale = textInfo.transform.DOScale(1.2f, 0.3f).From();
            mTweenerScale.Restart(true);
        }
        else
        {
            imgButtonOK.enabled = true;
            imgButtonOK.DOFade(1, 0.3f);

        }
    }
}
