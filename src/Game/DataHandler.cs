using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Items with a selection and unlock state, kept in PlayerPrefs as JSON under m_Key. The saved
    /// state is read on first use.
    /// </summary>
    [System.Serializable]
    public class DataHandler<T> where T : Data
    {
        [SerializeField]
        protected T[] m_Items;
        [SerializeField]
        protected string m_Key;
        protected int m_Index;
        protected bool m_IsLoaded;

        [System.Serializable]
        protected class State
        {
            public int Index;
            public bool[] Unlocked;
        }

        public T[] GetData()
        {
            if (!m_IsLoaded)
                Load();
            return m_Items;
        }

        public List<T> ToList()
        {
            return new List<T>(GetData());
        }

        /// <summary>
        /// The selected item; setting wraps around the item count, so -1 selects the last.
        /// </summary>
        public int Index
        {
            get
            {
                GetData();
                return m_Index;
            }
            set
            {
                var count = GetData().Length;
                m_Index = (value % count + count) % count;
                SaveItem();
            }
        }

        public T GetCurrentSelect()
        {
            return GetData()[Index];
        }

        public bool IsUnlock(int index)
        {
            return GetData()[index].IsUnlocked;
        }

        public void Unlock(int index)
        {
            GetData()[index].IsUnlocked = true;
            SaveItem();
        }

        public void SaveItem()
        {
            PlayerPrefs.SetString(m_Key, JsonUtility.ToJson(ToState()));
        }

        /// <summary>
        /// Reads the saved state over the items; with nothing saved they keep their set values.
        /// </summary>
        public void Load()
        {
            m_IsLoaded = true;
            var json = PlayerPrefs.GetString(m_Key, string.Empty);
            if (json != string.Empty)
                FromState(json);
        }

        protected virtual State ToState()
        {
            return Fill(new State());
        }

        protected virtual void FromState(string json)
        {
            Apply(JsonUtility.FromJson<State>(json));
        }

        protected State Fill(State state)
        {
            var items = GetData();
            state.Index = m_Index;
            state.Unlocked = new bool[items.Length];
            for (int i = 0; i < items.Length; i++)
                state.Unlocked[i] = items[i].IsUnlocked;
            return state;
        }

        protected void Apply(State state)
        {
            m_Index = state.Index;
            // Items added since the save keep their set values.
            for (int i = 0; i < state.Unlocked.Length && i < m_Items.Length; i++)
                m_Items[i].IsUnlocked = state.Unlocked[i];
        }
    }
}
