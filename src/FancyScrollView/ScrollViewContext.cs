using System;

namespace FancyScrollView
{
    /// <summary>
    /// State shared by a scroll view and its owner.
    /// </summary>
    public class ScrollViewContext
    {
        // -1 until the first selection, so that one raises the change too.
        int m_SelectedIndex = -1;
        public Action<int> OnSelectedIndexChanged;
        public Action OnBeginDrag;

        public int SelectedIndex
        {
            get { return m_SelectedIndex; }
            set
            {
                if (value == m_SelectedIndex)
                    return;
                m_SelectedIndex = value;
                OnSelectedIndexChanged?.Invoke(value);
            }
        }
    }
}
