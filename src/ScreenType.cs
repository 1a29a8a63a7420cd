/// <summary>
/// Screen orientation choices: Portrait is 0, Landscape is 1.
/// </summary>
public enum ScreenType
{
    Portrait,
    Landscape
}
