using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the loading scene for at least a second, then loads the asked level in the background;
/// the level replaces the loading scene when it is ready. AppPause and NeedPause are set by an ad
/// shown during loading; this build has no ad service, so they stay false.
/// </summary>
public class CustomLevelLoader : MonoBehaviour
{
    public static bool AppPause;
    public static bool NeedPause;

    static CustomLevelLoader Instance;
    const float MinLoadingTime = 1f;

    public static void LoadLevel(string levelName)
    {
        Begin(levelName, -1);
    }

    public static void LoadLevel(int level)
    {
        Begin(null, level);
    }

    static void Begin(string levelName, int level)
    {
        if (Instance == null)
        {
            Instance = new GameObject("CustomLevelLoader").AddComponent<CustomLevelLoader>();
            DontDestroyOnLoad(Instance.gameObject);
        }
        // A level may be left paused; the loading screen counts in scaled time.
        Time.timeScale = 1f;
        Application.LoadLevel("loading");
        Instance.StartCoroutine(Instance.Load(levelName, level));
    }

    /// <summary>
    /// Real time, since a level may be left with the game frozen.
    /// </summary>
    IEnumerator Load(string levelName, int level)
    {
        yield return new WaitForSecondsRealtime(MinLoadingTime);
        if (levelName != null)
        {
            Application.LoadLevelAsync(levelName);
        }
        else
        {
            Application.LoadLevelAsync(level);
        }
    }
}
