/// <summary>
/// Holds the chosen ending index across the scene load from GameLogic to Ending.
/// </summary>
public static class StaticEnding
{
    public static int ending = 0;
}
