using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start of the game on the engine stand-in: loads the main menu, then reads one command a line
/// from standard input and prints what the screen would show after it.
/// </summary>
public static class Program
{
    public static void Main()
    {
        using var server = new ScoreServer();
        UseServer(server.url);
        Start();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.WriteLine(Run(line) ?? Screen());
        }
    }

    /// <summary>Registers the scenes and loads the main menu, as the application starts.</summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene(Utils.MAIN_MENU_SCENE_NAME);
        Engine.Step(1 / 60f);
    }

    /// <summary>Points Global's three URLs at a score server on this machine.</summary>
    public static void UseServer(string url)
    {
        Global.url_up = urls[0].Replace(server, url);
        Global.url_top = urls[1].Replace(server, url);
        Global.url_get = urls[2].Replace(server, url);
    }

    const string server = "http://score.example:8089";
    static readonly string[] urls = { Global.url_up, Global.url_top, Global.url_get };

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Step(1 / 60f);
    }

    /// <summary>Carries out one command, then steps a frame, as an input takes one, and on until a scene
    /// that was loaded has started; answers an error text when it can't, or the exception that a
    /// handler threw.</summary>
    public static string Run(string command)
    {
        string error;
        try { error = Command(command); }
        catch (Exception e) { return (e.InnerException ?? e).ToString(); }
        if (error == null)
            do Engine.Step(1 / 60f); while (Engine.loaded);
        return error;
    }

    static string Command(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(arg, CultureInfo.InvariantCulture) - 1 / 60f);
                return null;
            case "level":
                var button = UnityEngine.Object.FindObjectsOfType<Leve>().FirstOrDefault(l => l.transform.GetChild(0).GetChild(0).GetComponent<Text>().text == arg);
                if (button == null) return "no open level button " + arg;
                button.PlayLevel();
                return null;
            case "slider":
                var slider = UnityEngine.Object.FindObjectsOfType<Slider>().FirstOrDefault(s => s.name == arg);
                if (slider == null) return "no slider " + arg;
                slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                return null;
            case "click":
                var clicked = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == arg);
                if (clicked == null) return "no button " + arg;
                clicked.onClick.Invoke();
                return null;
            case "key":
                Input.Press(Enum.Parse<KeyCode>(arg));
                return null;
            case "platform":
                Application.platform = Enum.Parse<RuntimePlatform>(arg);
                return null;
            case "account":
                AndroidJavaObject.accountName = arg;
                AndroidJavaObject.accountEmail = words[2];
                return null;
        }
        // Any non-private method of a live script, by its name and number of arguments.
        foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == words[0] && !m.IsPrivate && m.GetParameters().Length == words.Length - 1);
            if (method == null) continue;
            method.Invoke(script, method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            return null;
        }
        return "no handler " + words[0];
    }

    /// <summary>The scene, the time scale, the active panels, texts, player and enemies.</summary>
    public static string Screen()
    {
        var live = Engine.Live().ToList();
        string text = string.Format(CultureInfo.InvariantCulture, "scene {0}  timeScale {1}  quit {2}\npanels:", Engine.scene, Time.timeScale, Application.hasQuit);
        foreach (GameObject g in live.Where(g => g.GetComponent<Animator>() != null && g.transform.parent != null && g.transform.parent.name == "Canvas"))
            text += " " + g.name + "(" + g.GetComponent<Animator>().state + ")";
        foreach (GameObject g in live)
        {
            string shown = g.GetComponent<Text>()?.text ?? g.GetComponent<TextMesh>()?.text;
            if (shown != null) text += "\n  " + g.name + ": " + shown;
        }
        foreach (GameObject g in live.Where(g => g.name == "Player" || g.tag == "Monter"))
            text += "\n  " + g.name + " at " + g.transform.position;
        return text;
    }
}
