using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: empty saved data, a fresh engine world with the example's scenes, and the
/// log (Debug.Log, OpenURL, Analytics...) captured.
/// </summary>
public abstract class World : IDisposable
{
    readonly StringWriter m_Log = new StringWriter();
    readonly TextWriter m_Out = Console.Out;

    protected World()
    {
        var dir = Path.Combine(Path.GetTempPath(), "runner-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Environment.SetEnvironmentVariable("ADS_GAME_ID", "1234567");
        Environment.SetEnvironmentVariable("PROMO_URL", null);
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Scenes.Register();
        Console.SetOut(m_Log);
    }

    public void Dispose()
    {
        Console.SetOut(m_Out);
        Host.Reset();
    }

    protected string Log { get { return m_Log.ToString(); } }

    protected static void Load(string scene, float seconds = 0.1f)
    {
        Host.LoadScene(scene);
        Host.Run(seconds);
    }

    protected static void Click(string name, float then = 0.1f)
    {
        Assert.True(Host.Click(name), "no active object " + name);
        Host.Run(then);
    }

    protected static T Find<T>(string name) where T : Component
    {
        var go = Host.Find(name);
        Assert.NotNull(go);
        return go.GetComponent<T>();
    }

    protected static T One<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
