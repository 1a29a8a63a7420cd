/*
 * Shared constants: tag names to compare with GameObject tags, background scroll speeds for three
 * layers, and physics layer numbers. The names and numbers have to match the project's tag and
 * layer settings.
 */
using UnityEngine;

public class GameConfig
{

    public const string TAG_BALL = "Ball";
    public const string TAG_GROUND = "Ground";
    public const string TAG_BG = "BG";
    public const string TAG_PLAYER = "Player";
    public const string TAG_HATER = "Hater";
    public const string TAG_WALL = "Wall";
    public const string TAG_TRAP = "Trap";
    public const string IOS_ID = "YOUR_IOS_APP_ID";

    public const float BgSpeedLayer1 = 1f;
    public const float BgSpeedLayer2 = 2f;
    public const float BgSpeedLayer3 = 3f;

    public const int PLAYER_LAYER = 8;
    public const int TRAP_LAYER = 9;
    public const int WALL_LAYER = 10;
    public const int GROUND_LAYER = 11;
    public const int BACKGROUND_LAYER = 12;
    public const int SAVEPOINT_LAYER = 13;
}
