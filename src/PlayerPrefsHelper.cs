using UnityEngine;

/// <summary>
/// Saved values of the game, kept in the engine's PlayerPrefs.
/// </summary>
public static class PlayerPrefsHelper
{
    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }
}
