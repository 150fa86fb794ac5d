/// <summary>
/// Names the two modes: Levels and Endless.
/// </summary>
public enum GameMode
{
    Levels,
    Endless
}
