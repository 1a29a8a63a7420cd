/*
 * Hosts one page of the level grid. Init fixes the grid to the given column count, and each
 * CreateLevel call spawns an ItemLevel prefab under levels and fills it, so item order follows
 * call order.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageGroupLevel : MonoBehaviour {

    public RectTransform levels;
    public GridLayoutGroup gridLayoutLevel;
    public GameObject prefabItemLevel;

    public void Init(int col) {
        gridLayoutLevel.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        gridLayoutLevel.constraintCount = col;
    }

    public void CreateLevel(Game.SkinLevel levelInfo, GameObject selecteffect,
        bool isCommingSoon = false) {
        GameObject item = Instantiate(prefabItemLevel);
        item.transform.SetParent(levels);
        item.transform.localScale = Vector3.one;
        ItemLevel itemLevel = item.GetComponent<ItemLevel>();
        itemLevel.SetInfo(levelInfo, selecteffect, isCommingSoon);
    }

}
