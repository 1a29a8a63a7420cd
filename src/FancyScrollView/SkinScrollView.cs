using System.Collections.Generic;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FancyScrollView
{
    /// <summary>
    /// One cell a skin showing its Icon; a drag selects the neighbour in its direction.
    /// </summary>
    public class SkinScrollView : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Has an Image for the skin's icon.
        /// </summary>
        [SerializeField]
        protected GameObject m_CellPrefab;
        [SerializeField]
        protected Transform m_Content;
        protected List<GameObject> m_Cells = new List<GameObject>();
        protected ScrollViewContext m_Context;
        // The index shown; -1 after a rebuild, so the next selection is reported even if unchanged.
        protected int m_SelectedIndex = -1;

        public void UpdateData(List<Skin> skins, ScrollViewContext context)
        {
            m_Context = context;
            m_SelectedIndex = -1;
            foreach (var cell in m_Cells)
                Destroy(cell);
            m_Cells.Clear();
            foreach (var skin in skins)
            {
                var cell = Instantiate(m_CellPrefab);
                cell.transform.SetParent(m_Content);
                // SetParent keeps world scale, so this restores the prefab's scale.
                cell.transform.localScale = Vector3.one;
                cell.GetComponent<Image>().sprite = skin.Icon;
                m_Cells.Add(cell);
            }
        }

        public void UpdateSelection(int index)
        {
            if (index == m_SelectedIndex)
                return;
            m_SelectedIndex = index;
            m_Context.SelectedIndex = index;
            m_Context.OnSelectedIndexChanged?.Invoke(index);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            m_Context.OnBeginDrag?.Invoke();
        }

        /// <summary>
        /// A drag to the left selects the next cell, to the right the previous; both wrap.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            var count = m_Cells.Count;
            var step = eventData.delta.x < 0 ? 1 : -1;
            UpdateSelection((m_Context.SelectedIndex + step + count) % count);
        }
    }
}
