/*
 * Saves the level list as PlayerPrefs JSON, adding each level's percent, attempts, stars and
 * helper count to the index and unlock flags. ToState builds a LevelState, and Fill adds the base
 * fields to it. FromState reads one back: Apply restores the index and unlocks, then progress is
 * copied onto the items by position.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The level list: the selected level, unlocks and each level's progress.
    /// </summary>
    [System.Serializable]
    public class LevelHandler : DataHandler<SkinLevel>
    {
        [System.Serializable]
        protected class Progress
        {
            public int Percent;
            public int Attempt;
            public int Star;
            public int UseNumHelper;
        }

        [System.Serializable]
        protected class LevelState : State
        {
            public Progress[] Levels;
        }

        public int CurrentLevel { get { return Index; } set { Index = value; } }
        public int Count { get { return GetData().Length; } }

        public SkinLevel DataSelected()
        {
            return GetCurrentSelect();
        }

        /// <summary>
        /// Null past the last level.
        /// </summary>
        public SkinLevel Data(int id)
        {
            // Only the upper bound is checked; with 5 levels, Data(5) and anything higher return
            // null.
            return id < Count ? GetData()[id] : null;
        }

        public void UnlockNext()
        {
            // Unlocks the level after the selected one, and Unlock then saves the whole state at
            // once.
            Unlock(CurrentLevel + 1);
        }

        protected override State ToState()
        {
            var items = GetData();
            // Holds one Progress per item, in item order, so FromState can match them back by
            // index.
            var state = new LevelState { Levels = new Progress[items.Length] };
            for (int i = 0; i < items.Length; i++)
            {
                var level = items[i];
                state.Levels[i] = new Progress
                {
                    Percent = level.Percent,
                    Attempt = level.Attempt,
                    Star = level.Star,
                    UseNumHelper = level.UseNumHelper
                };
            }
            return Fill(state);
        }

        protected override void FromState(string json)
        {
            var state = JsonUtility.FromJson<LevelState>(json);
            Apply(state);
            // Like Apply, this stops at the shorter of the saved and current arrays, so levels
            // added since the save keep their set progress.
            for (int i = 0; i < state.Levels.Length && i < m_Items.Length; i++)
            {
                var level = m_Items[i];
                level.Percent = state.Levels[i].Percent;
                level.Attempt = state.Levels[i].Attempt;
                level.Star = state.Levels[i].Star;
                level.UseNumHelper = state.Levels[i].UseNumHelper;
            }
        }
    }
}
