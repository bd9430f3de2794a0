using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does what the Unity player would: loads the scene, runs frames at 60 a second, and turns
/// typed commands into taps and button presses. After each command it prints the screen.
///   tap                       a tap (and the tutorial's button while it shows)
///   wait SECONDS              runs the game for that long
///   Script.Method [argument]  presses a button that calls that public method
/// </summary>
public static class Program
{
    public const int FramesPerSecond = 60;

    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            UnityEngine.Random.InitState(int.Parse(args[0]));
        }
        Start();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + e.Message);
            }
            Console.WriteLine(Screen());
        }
    }

    /// <summary>Starts the game with the first frame run, as the player sees it after launch.</summary>
    public static void Start()
    {
        Engine.frameTime = 1f / FramesPerSecond;
        Engine.Boot("Game", Scene.Build);
        Engine.Frame();
    }

    public static void Run(string command)
    {
        string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "tap")
        {
            Engine.PressMouseButton();
            if (Swing.Instance.panelHowToPlay.activeInHierarchy)
            {
                Swing.Instance.HowPlayCheck(false);
            }
            Engine.Frame();
        }
        else if (words[0] == "wait")
        {
            int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * FramesPerSecond);
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame();
            }
        }
        else
        {
            Press(words[0], words.Length > 1 ? words[1] : null);
            Engine.Frame();
        }
    }

    /// <summary>Calls a public method of the scene's script, as a button's click event does.</summary>
    static void Press(string button, string argument)
    {
        string[] parts = button.Split('.');
        MonoBehaviour script = parts.Length != 2 ? null : Find<MonoBehaviour>(g => true).FirstOrDefault(s => s.GetType().Name == parts[0]);
        MethodInfo method = script == null ? null : script.GetType().GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance);
        if (method == null)
        {
            throw new ArgumentException("no button " + button);
        }
        object[] values = method.GetParameters().Select(p => Parse(p.ParameterType, argument)).ToArray();
        method.Invoke(script, values);
    }

    static object Parse(Type type, string argument)
    {
        if (argument == null)
        {
            throw new ArgumentException("missing argument");
        }
        if (type == typeof(GameObject))
        {
            GameObject go = Find<Transform>(g => g.name == argument).Select(t => t.gameObject).FirstOrDefault();
            if (go == null)
            {
                throw new ArgumentException("no object " + argument);
            }
            return go;
        }
        return Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
    }

    static IEnumerable<T> Find<T>(Func<GameObject, bool> match) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Where(c => match(c.gameObject));
    }

    /// <summary>What the screen shows: the active texts, the panels shown, and where things are.</summary>
    public static string Screen()
    {
        Uimanager ui = Uimanager.instance;
        IEnumerable<string> texts = Find<Text>(g => true).Where(t => t.text != "").Select(t => t.name + ": " + t.text);
        List<string> panels = new[] { "Menu", "PanelPlay", "NewBest", "HUD", "HowToPlay", "TimedGift", "VideoGift", "UnlockGift", "ShareGift", "Reward" }
            .Where(n => Find<Transform>(g => g.name == n).Any()).ToList();
        if (GoogleMobileAds.Api.BannerView.shown != null)
        {
            panels.Add("banner");
        }
        if (GoogleMobileAds.Api.InterstitialAd.timesShown > 0)
        {
            panels.Add("full-screen ads shown: " + GoogleMobileAds.Api.InterstitialAd.timesShown);
        }
        if (ui.gift.GetComponent<Animator>().GetBool("openGift"))
        {
            panels.Add("gift open");
        }
        if (ui.GetComponent<Animator>().GetBool("opencharacter"))
        {
            panels.Add("characters: " + string.Join(" ", Find<Transform>(g => g.activeSelf && g.transform.parent == ui.characterOpen).Select(t => t.name)));
        }
        string look = Find<Animator>(g => g.name == "Body").Select(a => a.transform.parent.name).FirstOrDefault();
        return "  " + string.Join(" | ", texts) + "\n  panels: " + string.Join(", ", panels)
            + "\n  character " + look + ", sound " + (SoundManager.Instance.toggleSound.isOn ? "on" : "off")
            + "\n  player " + Player.Instance.transform.position + "  next post " + MapManager.instance.postBetween.position
            + (Time.timeScale == 0 ? "  (paused)" : "");
    }
}
