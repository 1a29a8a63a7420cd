/*
 * Panel whose content is its first child. Show turns on the backdrop and fades in; Hide fades out
 * and deactivates the content one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBase : MonoBehaviour
{
    public Image imgParent;
    public Animator animator;

    public bool isShowBanner;
    public bool isHideBanner;

    private GameObject mRoot;

    public virtual void Start()
    {
        mRoot = transform.GetChild(0).gameObject;
        imgParent.enabled = false;
        hideRoot();
    }

    public virtual void Show()
    {
        imgParent.enabled = true;
        // Drops a hideRoot still pending from a recent Hide, which would otherwise switch off the
        // panel that was just shown.
        CancelInvoke();
        mRoot.SetActive(true);
        animator.CrossFade("FadeIn", 0);
    }

    private void hideRoot()
    {
        mRoot.SetActive(false);
    }

    public virtual void Hide()
    {
        imgParent.enabled = false;
        animator.CrossFade("FadeOut", 0);
        // hideRoot is invoked by its name as a string, so renaming it silently stops the hide.
        Invoke("hideRoot", 1);
    }
}
