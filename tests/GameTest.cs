using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's host afresh, with its prefs in a file of its own, and plays
/// through the example's commands; the engine's output is kept in log.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.FilePath = prefsFile;
        Console.SetOut(log);
        Host.Boot();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefsFile);
    }

    /// <summary>Starts the game again, as the next run would, with the prefs saved so far.</summary>
    protected void Restart()
    {
        PlayerPrefs.Save();
        PlayerPrefs.FilePath = prefsFile;
        Host.Boot();
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    protected static GameObject Obj(string name) => Host.Find(name);
    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

    protected static void PlayLevel(int level = 1) => Run("click BtnStart", "click level" + level, "frames 3");

    /// <summary>Opens the cluster and hits every brick of the level until none is left, Brick-3 last.</summary>
    protected static void ClearLevel()
    {
        Run("trigger Ball Cluster", "frames 250");
        foreach (BrickDestroy brick in Obj("Blocks").GetComponentsInChildren<BrickDestroy>(true).OrderBy(b => b.name == "Brick-3"))
            while (brick && brick.GetComponent<Collider2D>().enabled)
                Run("collide Ball " + brick.name, "frames 40");
        Run("frames 120");
    }
}
