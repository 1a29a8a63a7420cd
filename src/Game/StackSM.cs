using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// The stack of shown popups; the top one is the last shown.
    /// </summary>
    public static class StackSM
    {
        static Stack<Popup> m_Stack = new Stack<Popup>();

        /// <summary>
        /// keepBelow false hides the current top first.
        /// </summary>
        public static void Show<T>(T popup, bool keepBelow) where T : Popup
        {
            if (!keepBelow && m_Stack.Count > 0)
                m_Stack.Peek().Hide();
            m_Stack.Push(popup);
            popup.Show();
        }

        public static void Hide()
        {
            if (m_Stack.Count > 0)
                m_Stack.Pop().Hide();
        }
    }
}
