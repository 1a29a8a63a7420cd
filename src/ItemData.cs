using UnityEngine;

/// <summary>
/// Item sprites a level file can name besides its theme's tiles.
/// </summary>
public class ItemData : ScriptableObject
{
    [SerializeField]
    protected Sprite[] m_Sprites;

    /// <summary>
    /// The sprite of that name, or null.
    /// </summary>
    public Sprite Search(string name)
    {
        return System.Array.Find(m_Sprites, x => x.name == name);
    }
}
