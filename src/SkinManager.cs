/*
 * Singleton exposing inspector-assigned skin data for five character kinds, plus the LevelHandler
 * through which GameController reads the selected level and saves progress.
 */
using UnityEngine;

using Game;

public class SkinManager : Singleton<SkinManager>
{
    [SerializeField]
    protected SkinData m_Player;
    [SerializeField]
    protected SkinData m_Flyer;
    [SerializeField]
    protected SkinData m_Jumper;
    [SerializeField]
    protected SkinData m_Roller;
    [SerializeField]
    protected SkinData m_ZigZager;
    [SerializeField]
    protected LevelHandler m_Levels;
    public SkinData PlayerData { get { return m_Player; } }
    public SkinData JumperData { get { return m_Jumper; } }
    public SkinData FlyerData { get { return m_Flyer; } }
    public SkinData RollerData { get { return m_Roller; } }

    public SkinData ZigZagerData { get { return m_ZigZager; } }
    public LevelHandler Levels { get { return m_Levels; } }
	
}
