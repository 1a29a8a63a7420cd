using System;

namespace FancyScrollView
{
    /// <summary>
    /// State shared by a scroll view and its owner.
    /// </summary>
    public class ScrollViewContext
    {
        public Action<int> OnSelectedIndexChanged;
        public Action OnBeginDrag;

        public int SelectedIndex { get; set; }
    }
}
