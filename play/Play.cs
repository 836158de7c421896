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
        Engine.scene.Clear();
        Time.timeScale = 1;
        Engine.scenes["splash"] = () => MainCamera().AddComponent<splashScreen>();
        Engine.scenes["menu"] = Menu;
        Engine.scenes["classic"] = () => Run(true);
        Engine.scenes["fast"] = () => Run(false);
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

    /// <summary>
    /// A run: classic has three lanes and rows of three blocks; fast keeps the player in the middle and
    /// rows of one block as wide as the lanes. The row prefab is kept out of the scene.
    /// </summary>
    static void Run(bool classic)
    {
        buttonController bc = Controls(out GameObject cam);
        dynamic gc = classic ? cam.AddComponent<gameController>() : cam.AddComponent<gameControllerFast>();
        backButton back = cam.AddComponent<backButton>();
        ShareImageCanvas share = cam.AddComponent<ShareImageCanvas>();
        back.mode = share.mode = classic;

        GameObject player = Make("player", null, 0, -3);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<CircleCollider2D>().radius = 0.4f;
        SpriteRenderer glow = Make("animation", player).AddComponent<SpriteRenderer>();
        GameObject row = Make("blockGroup", null, 0, 6);
        blockController rc = row.AddComponent<blockController>();
        rc.blocksArray = (classic ? new[] { -1.8f, 0, 1.8f } : new[] { 0f }).Select(x => Block(row, x, classic ? 1.6f : 5.4f)).ToArray();
        gc.blockGroup = Engine.Prefab(row);
        gc.player = player;
        gc.FilledBlock = new Sprite { name = "FilledBlock" };

        gc.scoreText = Label("score");
        GameObject tutorial = gc.tutorial = back.tutorial = Panel("tutorial", null, false);
        GameObject pause = back.pauseMenu = Panel("pauseMenu", null, false);
        GameObject end = gc.endGameMenu = share.endMenu = Panel("endGameMenu", null, false);
        gc.endScoreText = Label("endScore", end);
        gc.hiScoreText = Label("highScore", end);
        gc.adsButton = Panel("adsButton", end);
        gc.secondButtons = Make("secondButtons", end);
        gc.scoreSend = Label("scoreToShare", share.shareMenu = Panel("shareMenu", null, false));

        if (classic)
        {
            playerController pc = player.AddComponent<playerController>();
            pc.animationSprite = glow;
            Button("left", pc.moveLeft);
            Button("right", pc.moveRight);
        }
        else
        {
            playerControllerFast pc = player.AddComponent<playerControllerFast>();
            pc.animationSprite = glow;
            pc.fillColor = new Sprite { name = "fill" };
            pc.strokeColor = new Sprite { name = "stroke" };
            pc.actualColor = new[] { "red", "blue", "yellow" }.Select(c => Make(c + "Indicator").AddComponent<SpriteRenderer>()).ToArray();
            Button("tap", pc.click);
        }
        Button("tutorial", () => gc.closeTutorial(), tutorial);
        Button("resume", back.disablePause, pause);
        Button("menu", back.forceBackToMenu, pause);
        Button("menu", bc._buttonMenu, end);
        Button("restart", () => bc._buttonRestart(classic ? 0 : 1), end);
        Button("share", share.ButtonShare, end);
    }

    static GameObject Block(GameObject row, float x, float width)
    {
        GameObject block = Make("block", row, x);
        block.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Block" };
        block.AddComponent<BoxCollider2D>().size = new Vector2(width, 0.5f);
        return block;
    }

    static Text Label(string name, GameObject parent = null) => Make(name, parent).AddComponent<Text>();

    static string Colour(SpriteRenderer r) => r.color.r == 81 ? "blue" : r.color.r == 241 ? "yellow" : r.color.r == 211 ? "red" : "white";

    /// <summary>The scene's name, then each thing on screen: texts, animator states, panels and icons (dim below full alpha),
    /// the player's colour and place, and each row's height and revealed colours (? unrevealed, _ gone).</summary>
    static string Screen()
    {
        var parts = new List<string> { Engine.loaded };
        foreach (GameObject g in Engine.scene.Where(g => g.activeInHierarchy))
        {
            if (g.GetComponent<Text>() is Text t && !string.IsNullOrEmpty(t.text)) parts.Add($"{g.name} \"{t.text}\"");
            if (g.GetComponent<Animator>()?.state is string state) parts.Add($"{g.name}: {state}");
            if (g.GetComponent<Image>() is Image i) parts.Add(i.color.a < 255 ? g.name + " (dim)" : g.name);
            if (g.GetComponent<CircleCollider2D>() != null) parts.Add($"player {Colour(g.GetComponent<SpriteRenderer>())} x={g.transform.position.x:0.#}");
            if (g.GetComponent<blockController>() is blockController row)
                parts.Add($"row y={g.transform.position.y:0.0} [" + string.Join(" ", row.blocksArray.Select(b => !Engine.scene.Contains(b) ? "_"
                    : b.GetComponent<SpriteRenderer>().sprite.name == "FilledBlock" ? Colour(b.GetComponent<SpriteRenderer>()) : "?")) + "]");
        }
        return string.Join(" | ", parts);
    }
}
