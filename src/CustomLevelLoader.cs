using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the loading scene, then loads the asked level in the background; the level replaces the
/// loading scene when it is ready. AppPause and NeedPause are set by an ad shown during loading;
/// this build has no ad service, so they stay false.
/// </summary>
public class CustomLevelLoader : MonoBehaviour
{
    public static bool AppPause;
    public static bool NeedPause;

    static CustomLevelLoader Instance;
    const float MinLoadingTime = 1f;

    public static void LoadLevel(string levelName)
    {
        Begin().StartCoroutine(Instance.Load(levelName, -1));
    }

    public static void LoadLevel(int level)
    {
        Begin().StartCoroutine(Instance.Load(null, level));
    }

    static CustomLevelLoader Begin()
    {
        if (Instance == null)
        {
            Instance = new GameObject("CustomLevelLoader").AddComponent<CustomLevelLoader>();
            DontDestroyOnLoad(Instance.gameObject);
        }
        Application.LoadLevel("loading");
        return Instance;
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
