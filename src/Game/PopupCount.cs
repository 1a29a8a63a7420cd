/*
 * Shows an on-screen counter driven by a looping DOTween scale tween on the count text. Each loop
 * of m_Speed seconds moves m_Count one step, updates the text and raises OnStepCounted. When the
 * tween ends, the text shows m_TextStart, OnCompleted is raised and the popup hides m_Speed
 * seconds later. CountDown and CountUp differ only in the start value and the step direction.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class PopupCount : DotweenPopup
    {
        [SerializeField]
        protected Text m_TextCount;
        [SerializeField]
        protected AudioClip m_SfxCount;
        [SerializeField]
        protected AudioClip m_SfxStart;
        /// <summary>
        /// Raised once, when the whole count ends, before the hide is scheduled.
        /// </summary>
        public Action OnCompleted;
        /// <summary>
        /// Raised after every loop, the last one included, after the text has been updated.
        /// </summary>
        public Action OnStepCounted;
        protected int m_Count;
        [SerializeField]
        protected float m_Speed = 1f;
        [SerializeField]
        protected Vector3 m_TargetScale = Vector3.one * 1.5f;
        [SerializeField]
        protected string m_TextStart = "START";


        public void CountDown(int number)
        {
            Show();
            m_Count = number;
            m_TextCount.text = m_Count.ToString();
            // LoopType.Restart snaps the scale back at each loop, so the text pulses once per
            // step; OnStepComplete also fires on the final loop, just before OnComplete replaces
            // the text.
            m_TextCount.transform.DOScale(m_TargetScale, m_Speed)
                .SetLoops(number, LoopType.Restart).OnStepComplete(OnStepCountDown).OnComplete(OnCompletedCallback);
        }

        /// <summary>
        /// Raises the step counted up callback.
        /// </summary>
        void OnStepCountUp()
        {
            m_Count++;
            m_TextCount.text = m_Count.ToString();
            if (OnStepCounted != null)
            {
                OnStepCounted();
            }
        }

        /// <summary>
        /// Raises the step counted callback.
        /// </summary>
        void OnStepCountDown()
        {
            m_Count--;
            m_TextCount.text = m_Count.ToString();
            if (OnStepCounted != null)
            {
                OnStepCounted();
            }
        }

        void OnCompletedCallback()
        {
            m_TextCount.text = m_TextStart;
            if (OnCompleted != null)
            {
                OnCompleted();
            }
            // Hide is invoked by name one more m_Speed later, which leaves the start text on
            // screen for that long.
            Invoke("Hide", m_Speed);
        }

        /// <summary>
        /// Like CountDown the other way: a count of 3 shows 0, 1, 2, 3 and then the start text.
        /// </summary>
        public void CountUp(int number)
        {
            // Reset here because OnStepCountUp only increments the count.
            m_Count = 0;
            Show();
            m_TextCount.text = m_Count.ToString();
            m_TextCount.transform.DOScale(m_TargetScale, m_Speed)
                .SetLoops(number, LoopType.Restart).OnStepComplete(OnStepCountUp).OnComplete(OnCompletedCallback);
        }
    }
}
