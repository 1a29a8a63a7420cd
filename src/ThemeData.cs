using UnityEngine;

/// <summary>
/// A level's look: ground, tile and background sprites.
/// </summary>
public class ThemeData : ScriptableObject
{
    [SerializeField]
    protected Sprite m_Ground;
    [SerializeField]
    protected Sprite[] m_Tiles;
    [SerializeField]
    protected Sprite[] m_Backgrounds;
    public Sprite Ground { get { return m_Ground; } }
    public Sprite[] Tiles { get { return m_Tiles; } }
    public Sprite[] Backgrounds { get { return m_Backgrounds; } }

    /// <summary>
    /// The tile sprite of that name, or null.
    /// </summary>
    public Sprite Search(string name)
    {
        return System.Array.Find(m_Tiles, x => x.name == name);
    }
}
