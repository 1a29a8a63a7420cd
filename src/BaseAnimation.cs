/*
 * Base for tappable UI buttons. A press plays a short squash-and-return scale bounce. A click
 * plays a sound and then runs Action, which subclasses override to do their work.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class BaseAnimation : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
{
    [SerializeField] protected AudioClip m_SfxClick;
    private TweenParams m_TweenParams;
    private bool m_FinishedAnim = true;
    private int mSignScaleX = 1;
    private int mSignScaleY = 1;

    public virtual void Start()
    {
        // Records whether each axis is mirrored so the bounce keeps the flip: with scale x = -1,
        // the tween starts from -0.8 and returns to -1.
        mSignScaleX = transform.localScale.x > 0 ? 1 : -1;
        mSignScaleY = transform.localScale.y > 0 ? 1 : -1;

        m_TweenParams = new TweenParams();
        m_TweenParams.SetLoops(2, LoopType.Restart);
        m_TweenParams.SetUpdate(true);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_SfxClick != null)
        {
            TSingleton<SoundManager>.Instance.PlayOneShot(m_SfxClick);
        }
        else
        {
            // When no clip is set in the inspector, the shared click sound plays.
            TSingleton<SoundManager>.Instance.PlayOneShot(SoundType.Click);
        }

        Action();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        PlayAnim();
    }

    protected void PlayAnim()
    {
        // Presses are ignored while a bounce is running, so rapid taps cannot stack tweens.
        if (m_FinishedAnim)
        {
            m_FinishedAnim = false;

            Sequence seq = DOTween.Sequence();
            seq.Join(transform.DOScaleX(mSignScaleX * 0.8f, 0.1f).From());
            seq.Join(transform.DOScaleY(mSignScaleY * 0.8f, 0.1f).From());
            // Unscaled time, so the bounce also ends while the game is paused.
            seq.SetUpdate(true);
            seq.OnComplete(() =>
            {
                m_FinishedAnim = true;
            });
        }
    }

    protected virtual void Action()
    {

    }
}
