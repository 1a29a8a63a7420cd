using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;

public class PopupLoading : Game.DotweenPopup {

	[SerializeField]
	protected Text m_TextLoading;

	[SerializeField]
	protected GameObject m_L1;
	[SerializeField]
	protected GameObject m_L2;

	const string LoadingText = "Loading ";
	const string Dot = ".";
	const int MaxCountDot = 3;
	int m_CountDot = 0;


	string m_Dot = string.Empty;

	public void EnableIcon (bool enable) {
		m_TextLoading.gameObject.SetActive (enable);
		m_L1.SetActive (enable);
		m_L2.SetActive (enable);
		StopAllCoroutines ();
		if (enable)
			StartCoroutine (DotAnimation ());
	}

	void CalculateDot ()
	{
		m_Dot = string.Empty;
		m_CountDot++;
		// The count cycles 1, 2, 3, 0, so the text shows one to three dots and then none.
		if (m_CountDot > MaxCountDot) {
			m_CountDot = 0;
		}
		for (int i = 0; i < m_CountDot; i++) {
			m_Dot += Dot;
		}
	}

	/// <summary>
	/// Shows the popup loading and automatic hide at timeHide
	/// </summary>
	/// <param name="time">Time to hide.</param>
	/// <param name="isShowIcon">If set to <c>true</c> is show icon.</param>
	public void Show(float time = 0, bool isShowIcon = false)
	{
		EnableIcon (isShowIcon);
		base.Show ();
		// The prepended interval delays the whole sequence, so the fade in starts only after the
		// given time, then the fade out follows.
		Sequence mySequence = DOTween.Sequence ();

		mySequence.Append (m_BgPopup.DOFade(1,timeShow));
		mySequence.PrependInterval (time); // Wait X seconds
		// The fade out ends in Hide, so the popup closes itself after the wait, the fade in and
		// the fade out.
		mySequence.Append (m_BgPopup.DOFade (0, timeHide).OnComplete(Hide));

		mySequence.Play ();					// Play the tween
	}

    /// <summary>
    /// Show the popup and call in complete when ut finish
    /// </summary>
    /// <param name="OnCompleted">On complete.</param>
    public void Show(Action OnCompleted = null)
    {
        base.Show();
        m_BgPopup.DOFade(1, timeShow).OnComplete(() =>
        {
            if (OnCompleted != null)
            {
                OnCompleted();
            }
        });
    }

	public override void Hide () {
		StopAllCoroutines ();
		base.Hide ();
	}

    /// <summary>
    /// Hide loading with OnComplete callback
    /// </summary>
    /// <param name="OnCompleted">On complete.</param>
	public void Hide(Action OnCompleted = null) {
		// base.Hide runs inside the callback, so the root stays visible until the background has
		// faded out.
		m_BgPopup.DOFade (0, timeHide).OnComplete(() => {
			StopAllCoroutines ();
            base.Hide();
			if (OnCompleted != null) {
				OnCompleted();
			}
		});
	}

	/// <summary>
	/// Runs while the icon shows: started by EnableIcon(true), stopped when the loading hides.
	/// </summary>
	IEnumerator DotAnimation() {
		while (true) {
			CalculateDot ();
			m_TextLoading.text = LoadingText + m_Dot;
			yield return new WaitForSeconds ( .3f );
		}
	}
}
