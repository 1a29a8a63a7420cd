/*
 * An unlockable skin item with the icon its scroll cell shows.
 */
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class Skin : Data
    {
        [SerializeField]
        protected Sprite m_Icon;
        public Sprite Icon { get { return m_Icon; } }
    }
}
