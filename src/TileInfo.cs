using UnityEngine;

/// <summary>
/// One tile of a level file; Index and Sprite are set on load, not read from the file.
/// </summary>
[System.Serializable]
public class TileInfo
{
    public string SpriteName;
    public Vector2 Pos;
    public int Index { get; set; }
    public Sprite Sprite { get; set; }
}
