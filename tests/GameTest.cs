using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from empty PlayerPrefs on the default channel, with time running and the log captured.</summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(Log);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        SceneMgr.isLoading = false;
        SDKManager sdk = SDKManager.GetInstance();
        sdk.channel = "OTHER";
        sdk.videoState = null;
        sdk.FreeSkipTimes = sdk.FreeFireTimes = sdk.FreeIceTimes = sdk.FreeCoinTimes = 0;
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    /// <summary>How many times the log holds the text.</summary>
    protected int Count(string text)
    {
        return Log.ToString().Split(text).Length - 1;
    }

    /// <summary>Loads a scene as the start does and runs its first frame.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        PlayerLoop.RunFrame();
    }

    protected static void Frames(int count, float seconds = 0.1f)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.RunFrame(seconds);
        }
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static GameObject Obj(string name)
    {
        return GameObject.Find(name);
    }

    /// <summary>The page UIManager shows.</summary>
    protected static string Page
    {
        get
        {
            Transform pages = UIManager.Instance.transform;
            return Enumerable.Range(0, pages.childCount).Select(pages.GetChild).Single(p => p.gameObject.activeSelf).name;
        }
    }

    /// <summary>The toast on screen, or null.</summary>
    protected static string Toast
    {
        get { return ToastMgr.Instance.text.gameObject.activeSelf ? ToastMgr.Instance.text.text : null; }
    }

    /// <summary>The two objects meet (or part), as physics tells their scripts.</summary>
    protected static void Touch(string first, string second, bool enter = true)
    {
        string message = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
        Obj(first).SendMessage(message, Obj(second).GetComponent<Collider2D>());
        Obj(second).SendMessage(message, Obj(first).GetComponent<Collider2D>());
    }
}
