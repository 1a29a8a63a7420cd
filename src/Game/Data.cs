/*
 * Serializable base item whose unlock flag DataHandler saves and restores by position.
 */
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class Data
    {
        [SerializeField]
        protected bool m_IsUnlocked;
        public bool IsUnlocked { get { return m_IsUnlocked; } set { m_IsUnlocked = value; } }
    }
}
