using UnityEngine;

/// <summary>
/// Loads the hideout or a level by its scene name.
/// </summary>
public static class Loader
{
    public static void LoadHideout()
    {
        LoadLevel(GameConfig.HideoutScene);
    }

    public static void LoadLevel(string level)
    {
        Application.LoadLevel(level);
    }
}
