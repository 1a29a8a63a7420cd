using UnityEngine;
using DG.Tweening;

namespace Game
{
	public class DotweenPopup : Popup {
		[SerializeField]
		protected CanvasGroup m_CanvasGroup;

		[SerializeField]
		protected float timeShow = 0.5f;
		[SerializeField]
		protected float timeHide = 0.5f;


		public override void Awake ()
		{
			base.Awake ();
			if (m_CanvasGroup != null) {
				// A zero-duration fade starts the panel fully transparent.
				m_CanvasGroup.DOFade(0, 0);
			}
		}

		public override void Show () {
			if (m_CanvasGroup != null) {
				// A hide fade still running is killed, so its completion does not close the popup.
				m_CanvasGroup.DOKill ();
				// SetUpdate(true) runs the fade on unscaled time, so it still plays while the game
				// is paused with timeScale 0.
				m_CanvasGroup.DOFade(1, timeShow).SetUpdate(true).OnComplete(() => {
					// Input is blocked by the panel only after it is fully visible.
					m_CanvasGroup.blocksRaycasts = true;
				});
			}
			base.Show();
		}

		public override void Hide () {
			if (m_CanvasGroup != null) {
				// Input is released at once, before the fade out, so hidden panels never swallow
				// taps.
				m_CanvasGroup.blocksRaycasts = false;
				m_CanvasGroup.DOFade(0, timeHide).SetUpdate(true).OnComplete(() => {
					// base.Hide runs only after the fade, so the root stays active long enough for
					// the fade to be seen.
					base.Hide ();
					//Stop run update of PopupManager
					IsHided = true;
					// Stop blurry effect
					m_BgPopup.enabled = false;
					//Hide Popup
					m_Root.gameObject.SetActive (false);
				});
			
			} else {
				base.Hide ();
			}
		}
	}
}
