/*
 * Base for popups whose object carries a backdrop Image and whose first child holds the content.
 * Awake hides both and sets the backdrop to the fade color. Show and Hide toggle them together,
 * and IsHided guards each, so a repeated call does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public abstract class Popup : MonoBehaviour
    {
        protected Image m_BgPopup;
        protected Transform m_Root;
        [SerializeField] protected Color m_BgFadeColor = new Color(0f, 0f, 0f, 0.8f);
        public bool IsHided { get; set; }
        public virtual void Awake()
        {
            m_BgPopup = GetComponent<Image>();
            m_BgPopup.enabled = false;
            m_BgPopup.color = m_BgFadeColor;
            // m_Root is found and hidden here only when a subclass has not already assigned it.
            if (m_Root == null)
            {
                m_Root = transform.GetChild(0);
                m_Root.gameObject.SetActive(false);
                IsHided = true;
            }
        }
        public virtual void Show()
        {
            if (!IsHided)
                return;
            IsHided = false;
            m_BgPopup.enabled = true;
            m_Root.gameObject.SetActive(true);
        }
        public virtual void Hide()
        {
            if (IsHided)
                return;
            IsHided = true;
            m_BgPopup.enabled = false;
            m_Root.gameObject.SetActive(false);
        }
        public virtual void OnDestroy()
        {
        }
        /// <summary>
        /// Unity calls Reset in the editor when the component is added or reset; it leaves the
        /// backdrop disabled and fully transparent.
        /// </summary>
        public virtual void Reset()
        {
            Debug.Log("Reset");
            if (m_BgPopup == null)
            {
                m_BgPopup = GetComponent<Image>();
            }
            if (m_BgPopup != null)
            {
                m_BgPopup.enabled = false;
                m_BgPopup.color = Color.clear;
            }
        }
    }
}
