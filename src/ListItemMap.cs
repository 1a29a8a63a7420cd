/*
 * Singleton holding a list of prefabs set in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListItemMap : TSingleton<ListItemMap>
{
    public List<GameObject> prefabs;
}
