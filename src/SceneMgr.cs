/*
 * Wraps SceneManager.LoadScene with a one-shot sceneLoaded handler. isLoading stays true from the
 * request until the next scene-loaded event, when the handler clears it and, if a page was given,
 * shows that page through the UIManager present then.
 */
using System;
using UnityEngine.SceneManagement;

/// <summary>Loads a scene and, once it has loaded, shows the page asked for.</summary>
public static class SceneMgr
{
    public static bool isLoading;

    private static Action<Scene, LoadSceneMode> onLoaded;

    public static void LoadScene(string scene)
    {
        Load(scene, null);
    }

    public static void LoadScene(string scene, string page)
    {
        Load(scene, page);
    }

    public static void LoadSceneWithLoading(string scene, string page)
    {
        Load(scene, page);
    }

    private static void Load(string scene, string page)
    {
        isLoading = true;
        // Unhooks the handler of an earlier load that is still pending, so only the latest
        // request's page is shown.
        SceneManager.sceneLoaded -= onLoaded;
        onLoaded = (loaded, mode) =>
        {
            SceneManager.sceneLoaded -= onLoaded;
            isLoading = false;
            if (page != null)
            {
                UIManager.Instance.ShowPage(page);
            }
        };
        SceneManager.sceneLoaded += onLoaded;
        SceneManager.LoadScene(scene);
    }
}
