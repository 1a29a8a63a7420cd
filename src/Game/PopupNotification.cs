/*
 * Shows a short message: the canvas group fades in and back out over showTimer while the bar rises
 * 30 units, and the end of that rise hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace Game
{
    [RequireComponent (typeof(CanvasGroup))]
    public class PopupNotification : DotweenPopup
    {
        public RectTransform m_Bar;
        public Text m_TxtNotify;
        public override void Awake()
        {
            base.Awake();
            m_CanvasGroup.alpha = 0;
            m_CanvasGroup.blocksRaycasts = false;
            m_CanvasGroup.ignoreParentGroups = false;
            m_CanvasGroup.interactable = false;
        }
        public void ShowText(string text = "Notification", float showTimer = 3)
        {
            Show();
            m_TxtNotify.text = text;
            // This kills the fade that Show started. The sequence below gets the same target, so
            // the next ShowText stops it too.
            m_CanvasGroup.DOKill(false);
            m_Bar.DOKill(false);
            m_Bar.DOAnchorPosY(0, 0);
            Sequence mySequence = DOTween.Sequence().SetTarget(m_CanvasGroup);

            mySequence.Append(m_CanvasGroup.DOFade(1, showTimer / 2));
            mySequence.Append(m_CanvasGroup.DOFade(0, showTimer / 2));

            mySequence.Play();
            m_Bar.DOAnchorPosY(30, showTimer).OnComplete(Hide);
        }
    }
}
