using System.IO;
using UnityEngine;

/// <summary>Starts the example's scene on prefs of the test's own, as a player would launch it.</summary>
static class Game
{
    public static string Prefs = Path.Combine(Path.GetTempPath(), "rope-swing-test-prefs.txt");

    public static void Start(int seed, string prefs = "")
    {
        File.WriteAllText(Prefs, prefs);
        Restart(seed);
    }

    /// <summary>A new launch that keeps the prefs file.</summary>
    public static void Restart(int seed)
    {
        PlayerPrefs.Open(Prefs);
        UnityEngine.Random.InitState(seed);
        Program.Start();
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    /// <summary>Waits up to seconds, a frame at a time, until done holds.</summary>
    public static bool WaitUntil(float seconds, System.Func<bool> done)
    {
        for (int i = 0; i < seconds * Program.FramesPerSecond && !done(); i++)
        {
            Engine.Frame();
        }
        return done();
    }

    public static string Saved { get { return File.ReadAllText(Prefs); } }

    public static GameObject Named(string name)
    {
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            if (t.name == name)
            {
                return t.gameObject;
            }
        }
        return null;
    }
}
