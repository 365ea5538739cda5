// Runs the game on the Unity stand-in: loads the splash, then reads one command a line from
// standard input and steps frames, until Application.Quit or the end of the input.
//   press KEY...     keys down this frame, up the next
//   hold KEY... N    keys held for N frames
//   axis NAME VALUE  sets an input axis
//   wait N           N frames (0.02 s each)
//   click BUTTON     clicks a menu button by name
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
    static string lastScene = "";

    public static int Main(string[] args)
    {
        Scenes.Register();
        EngineHost.LoadScene(Scenes.Splash);
        ReportScene();
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            string error = Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            if (error != null) { Console.WriteLine("? " + line + ": " + error); continue; }
            Console.WriteLine(Status());
        }
        if (Application.isQuitting) Console.WriteLine("quit");
        return 0;
    }

    static string Run(string[] words)
    {
        string verb = words[0].ToLowerInvariant();
        int frames;
        List<KeyCode> keys = new List<KeyCode>();
        switch (verb)
        {
            case "press":
            case "hold":
                int last = words.Length;
                frames = 1;
                if (verb == "hold")
                {
                    if (words.Length < 3 || !int.TryParse(words[words.Length - 1], out frames) || frames < 1) return "hold needs keys and a frame count";
                    last--;
                }
                for (int i = 1; i < last; i++)
                {
                    KeyCode key;
                    if (!Enum.TryParse(words[i], true, out key)) return "no key named " + words[i];
                    keys.Add(key);
                }
                if (keys.Count == 0) return "no keys";
                EngineHost.Press(keys.ToArray());
                Step(frames);
                EngineHost.Release(keys.ToArray());
                if (verb == "press") Step(1);
                return null;
            case "axis":
                float value;
                if (words.Length != 3 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return "axis needs a name and a value";
                EngineHost.SetAxis(words[1], value);
                return null;
            case "wait":
                if (words.Length != 2 || !int.TryParse(words[1], out frames) || frames < 0) return "wait needs a frame count";
                Step(frames);
                return null;
            case "click":
                if (words.Length < 2) return "click needs a button name";
                string name = string.Join(" ", words, 1, words.Length - 1);
                if (!MenuButton.Click(name)) return "no active button named " + name;
                Step(1);
                return null;
            default:
                return "unknown command";
        }
    }

    static void Step(int frames)
    {
        for (int i = 0; i < frames && !Application.isQuitting; i++)
        {
            EngineHost.Step();
            ReportScene();
        }
    }

    static void ReportScene()
    {
        if (EngineHost.ActiveScene == lastScene) return;
        lastScene = EngineHost.ActiveScene;
        Console.WriteLine("== scene " + lastScene);
    }

    /// <summary>Scene; each player's fighter, position, HP, skill charge and ult; lives; the boss's HP.</summary>
    public static string Status()
    {
        string status = "scene " + EngineHost.ActiveScene;
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        Array.Sort(players, (a, b) => PlayerNumber(a).CompareTo(PlayerNumber(b)));
        foreach (GameObject p in players)
        {
            PlayerHealth health = p.GetComponent<PlayerHealth>();
            status += string.Format(CultureInfo.InvariantCulture, " | P{0} {1} x={2:F2} y={3:F2} hp={4:F1} skill={5:F1} ult={6:F1}",
                PlayerNumber(p), p.name.Replace("(Clone)", ""), p.transform.position.x, p.transform.position.y,
                health.HP, p.GetComponent<SkillChargeController>().skillCharge, p.GetComponent<UltController>().ultAmount);
        }
        GameObject controller = GameObject.FindGameObjectWithTag("GameController");
        if (controller != null)
            status += " | lives " + typeof(GameStartController).GetField("lives", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controller.GetComponent<GameStartController>());
        GameObject boss = GameObject.FindGameObjectWithTag("Enemy");
        HealthController bossHealth = boss == null ? null : boss.GetComponent<HealthController>();
        if (bossHealth is Knight_Health || bossHealth is WhomperHealth)
            status += string.Format(CultureInfo.InvariantCulture, " | boss {0} hp={1:F1}", boss.transform.parent.name, bossHealth.HP);
        return status;
    }

    static int PlayerNumber(GameObject player)
    {
        return player.GetComponent<PlayerControls>().enabled || player.GetComponent<P1KeyBoardControls>().enabled ? 1 : 2;
    }
}
