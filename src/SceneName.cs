/// <summary>
/// Enum naming four scenes: menu, shop, level selection and the main game scene.
/// </summary>
[System.Serializable]
public enum SceneName
{
    MenuScene,
    Shop,
    SelectLevel,
    MainScene
}
