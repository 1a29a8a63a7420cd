using UnityEngine;

namespace Game
{
    /// <summary>
    /// The one instance of the current scene; never kept across scenes.
    /// </summary>
    public class SingletonStatic<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T m_Instance;
        public static T Instance
        {
            get
            {
                // Asked before its Awake ran: found in the scene.
                if (m_Instance == null)
                    m_Instance = FindObjectOfType<T>();
                return m_Instance;
            }
        }

        public virtual void Awake()
        {
            m_Instance = this as T;
        }

        public virtual void OnDestroy()
        {
            if (m_Instance == this)
                m_Instance = null;
        }
    }
}
