// The start program: it does the part of the host that Unity plays for the scripts and no more. It
// builds each scene's objects in code, runs frames, and turns typed commands into the taps and keys
// a player would give, printing after each one a line of what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float Step = 1 / 60f;
    static readonly List<(string word, GameObject on, Action act)> buttons = new List<(string, GameObject, Action)>();

    public static void Main()
    {
        Console.WriteLine(Launch());
        string line;
        while ((line = Console.ReadLine()) != null) Console.WriteLine(Do(line.Trim()));
    }

    /// <summary>Starts the game as a phone does: the splash scene first, which opens the menu.</summary>
    public static string Launch()
    {
        Engine.scene.ForEach(UnityEngine.Object.Destroy);
        Time.timeScale = 1;
        Engine.scenes["splash"] = () => MainCamera().AddComponent<splashScreen>();
        Engine.scenes["menu"] = Menu;
        SceneManager.LoadScene("splash");
        Engine.Frame(Step);
        Engine.Frame(Step);
        return Screen();
    }

    /// <summary>One typed command: a button on screen, back (the Escape key) or wait N (seconds of game time).</summary>
    public static string Do(string command)
    {
        string[] words = command.Split(' ');
        if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds))
        {
            for (int i = 0; i < Math.Round(seconds / Step); i++) Engine.Frame(Step);
            return Screen();
        }
        if (command == "back") Engine.Press(KeyCode.Escape);
        else
        {
            Action act = buttons.FirstOrDefault(b => b.word == command && (b.on == null || b.on.activeInHierarchy)).act;
            if (act == null) return $"no '{command}' button on the screen";
            act();
        }
        Engine.Frame(Step);
        return Screen();
    }

    static void Button(string word, Action act, GameObject on = null) => buttons.Add((word, on, act));

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector2(x, y);
        g.SetActive(active);
        return g;
    }

    static GameObject Panel(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = Make(name, parent, 0, 0, active);
        g.AddComponent<Image>();
        return g;
    }

    static GameObject MainCamera()
    {
        buttons.Clear();
        GameObject cam = Make("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam;
    }

    /// <summary>The camera of the menu and the runs, with AdMob, fade and buttonController.</summary>
    static buttonController Controls(out GameObject cam)
    {
        cam = MainCamera();
        cam.AddComponent<AdMob>();
        fade f = cam.AddComponent<fade>();
        f.fadeObject = Make("fade");
        f.fadeObject.AddComponent<Animator>();
        return cam.AddComponent<buttonController>();
    }

    static void Menu()
    {
        buttonController bc = Controls(out GameObject cam);
        menuController mc = cam.AddComponent<menuController>();
        bc.mainButtons = Make("mainButtons");
        bc.mainButtons.AddComponent<Animator>();
        mc.adsButton = Panel("adsButton");
        mc.secondButtons = Make("secondButtons");
        bc.vibrationsIcon = mc.vibrationsIcon = Panel("vibrationsIcon").GetComponent<Image>();
        Button("play", bc._buttonPlay);
        Button("classic", bc._buttonStartClassic);
        Button("fast", bc._buttonStartFast);
        Button("removeads", bc._buttonRemoveAds, mc.adsButton);
        Button("achievements", bc._buttonAchievemnets);
        Button("leaderboards", bc._buttonLaderboards);
        Button("rate", bc._buttonRate);
        Button("vibrations", bc._buttonVibrations);
    }

    /// <summary>The scene's name, then each thing on screen: texts, animator states, panels and icons (dim below full alpha).</summary>
    static string Screen()
    {
        var parts = new List<string> { Engine.loaded };
        foreach (GameObject g in Engine.scene.Where(g => g.activeInHierarchy))
        {
            if (g.GetComponent<Text>() is Text t && !string.IsNullOrEmpty(t.text)) parts.Add($"{g.name} \"{t.text}\"");
            if (g.GetComponent<Animator>()?.state is string state) parts.Add($"{g.name}: {state}");
            if (g.GetComponent<Image>() is Image i) parts.Add(i.color.a < 255 ? g.name + " (dim)" : g.name);
        }
        return string.Join(" | ", parts);
    }
}
