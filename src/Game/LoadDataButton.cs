/*
 * Wraps a Button so a tab sets IsActive instead of interactable; Awake must run before IsActive or
 * OnClickListener is used, as both read m_Button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// A tab button: the active tab's button is not clickable.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class LoadDataButton : MonoBehaviour
    {
        protected Button m_Button;
        public bool IsActive
        {
            get { return !m_Button.interactable; }
            set { m_Button.interactable = !value; }
        }

        void Awake()
        {
            m_Button = GetComponent<Button>();
        }

        public void OnClickListener(UnityAction action)
        {
            // Listeners accumulate; each call keeps the earlier ones.
            m_Button.onClick.AddListener(action);
        }
    }
}
