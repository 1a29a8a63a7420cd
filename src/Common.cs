/*
 * Shared enums name the sound cues, the player modes and the four screen corners a camera mode can
 * pick.
 */
using UnityEngine;

public enum SoundType
{
    None,
    Click,
    PlayerIntoGate,
    FinishedLevel,
    Play,
    StartGame,
    Tutorial,
    Unlock,
    Dead,
    TapJumpForce,
    BGMain,
    Level
}

public enum GameMode
{
    OnePlayer,
    TwoPlayer,
    Online
}

public enum CameraMode
{
    CornerBottomLeft,
    CornerBottomRight,
    CornerTopLeft,
    CornerTopRight
}
