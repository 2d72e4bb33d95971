using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the game as a fresh install: its own prefs file, Android, a fixed random
/// seed, the start's scenes, and the console output captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Environment.SetEnvironmentVariable("PREFS_FILE", prefs);
        Application.platform = RuntimePlatform.Android;
        UnityEngine.Random.InitState(0);
        Console.SetOut(output);
        Game.Begin();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    protected static string Text(string name) => GameObject.Find(name)?.GetComponent<TextMesh>().text;

    protected static bool Active(string name) => GameObject.Find(name) != null;

    /// <summary>The active object with a collider of that name (a box button, not its box).</summary>
    protected static GameObject Collider(string name) =>
        Host.Objects.First(o => o.name == name && o.activeInHierarchy && o.GetComponent<BoxCollider>() != null);

    /// <summary>Saves the given prefs, then opens the scene as a later run would.</summary>
    protected static void Open(string scene, params (string key, object value)[] values)
    {
        foreach (var (key, value) in values)
            if (value is int number) ObscuredPrefs.SetInt(key, number); else ObscuredPrefs.SetString(key, (string)value);
        ObscuredPrefs.Save();
        Host.Load(scene);
        Host.Step();
    }

    /// <summary>Over two simulated seconds the value reaches start + 0.05, and over two more comes back to start.</summary>
    protected static void AssertMovesBetweenStartAndFiveHundredthsAbove(Func<float> read)
    {
        float start = read(), high = start;
        for (int i = 0; i < 120; i++)
        {
            Host.Step();
            high = Math.Max(high, read());
        }
        float low = read();
        for (int i = 0; i < 120; i++)
        {
            Host.Step();
            low = Math.Min(low, read());
        }
        Assert.InRange(high - start, 0.049f, 0.051f);
        Assert.InRange(low - start, -0.001f, 0.001f);
    }
}
