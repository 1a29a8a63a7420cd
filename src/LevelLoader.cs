using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the selected level's tiles from the GameController's pool and records each save point
/// the runner passes while active.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    protected const string TILE = "Tile";

    public bool IsActive { get; set; }

    protected TileInfo[] m_Data;
    protected List<TileInfo> m_SavePoints = new List<TileInfo>();
    protected int m_NextSavePoint;

    /// <summary>The selected level's tiles, sorted by x.</summary>
    public TileInfo[] GetData()
    {
        m_Data = SkinManager.Instance.Levels.DataSelected().Data;
        return m_Data;
    }

    /// <summary>
    /// Recovers the last run's tiles and places the tiles from index id on: the pooled prefab named
    /// as the tile when there is one, else the plain Tile, at Pos with the tile's sprite.
    /// </summary>
    public void Loader(int id = 0)
    {
        var gameController = Game.SingletonStatic<GameController>.Instance;
        var pools = gameController.Pools;
        // The runner is placed before loading; save points at or behind it are not recorded.
        var startX = gameController.Players.MainTransform.position.x;
        pools.DespawnAll();
        m_SavePoints.Clear();
        m_NextSavePoint = 0;
        for (int i = id; i < m_Data.Length; i++)
        {
            var tile = m_Data[i];
            var name = pools.Search(tile.SpriteName) != null ? tile.SpriteName : TILE;
            var obj = pools.Spawn(name, tile.Pos);
            if (tile.Sprite != null)
                obj.GetComponent<SpriteRenderer>().sprite = tile.Sprite;
            if (obj.gameObject.layer == GameConfig.SAVEPOINT_LAYER && tile.Pos.x > startX)
                m_SavePoints.Add(tile);
        }
        IsActive = true;
    }

    public Vector3 LastPos()
    {
        var data = GetData();
        return data[data.Length - 1].Pos;
    }

    public Vector3 GetPos(int id)
    {
        return m_Data[id].Pos;
    }

    /// <summary>Records the next save point once the runner's x reaches it.</summary>
    protected void Update()
    {
        if (!IsActive || m_NextSavePoint >= m_SavePoints.Count)
            return;
        var gameController = Game.SingletonStatic<GameController>.Instance;
        var savePoint = m_SavePoints[m_NextSavePoint];
        if (gameController.Players.MainTransform.position.x < savePoint.Pos.x)
            return;
        var info = gameController.CheckPointInfo;
        info.Id = savePoint.Index;
        info.IsSavePoint = true;
        info.Player = gameController.Players.Main;
        info.TimeSound = SoundManager.Instance.SfxMusic.time;
        info.CameraMode = gameController.CameraHandler.Mode;
        m_NextSavePoint++;
    }
}
