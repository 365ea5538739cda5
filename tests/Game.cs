// Test helpers: a fresh engine with the example's scenes, and seconds of frames.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
    protected Game()
    {
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        Scenes.Register();
    }

    public void Dispose() { EngineHost.Reset(); }

    protected static void Load(string scene) { EngineHost.LoadScene(scene); EngineHost.Step(); }

    protected static void Seconds(float seconds) { EngineHost.Step((int)Math.Round(seconds / EngineHost.FrameSeconds)); }

    /// <summary>Presses keys for one frame, then lets go the next.</summary>
    protected static void Tap(params KeyCode[] keys)
    {
        EngineHost.Press(keys);
        EngineHost.Step();
        EngineHost.Release(keys);
        EngineHost.Step();
    }

    /// <summary>Steps frames until the condition holds (or the limit passes); the seconds it took.</summary>
    protected static float Until(Func<bool> condition, float limit)
    {
        int frames = 0;
        while (!condition() && frames * EngineHost.FrameSeconds < limit) { EngineHost.Step(); frames++; }
        return frames * EngineHost.FrameSeconds;
    }

    protected static string Scene { get { return EngineHost.ActiveScene; } }
}

public abstract class Match : Game
{
    /// <summary>Both players on the keyboard with the given fighters, in a playing scene.</summary>
    protected static void Start(string scene, string p1 = "Ninja", string p2 = "Swordswoman")
    {
        PlayerPrefs.SetString("player 1 controls", "Keyboard");
        PlayerPrefs.SetString("player 2 controls", "Keyboard");
        PlayerPrefs.SetString("player 1 character", p1);
        PlayerPrefs.SetString("player 2 character", p2);
        Load(scene);
        Seconds(0.5f);
    }

    protected static GameObject Player(int number)
    {
        foreach (GameObject p in GameObject.FindGameObjectsWithTag("Player"))
            if ((p.GetComponent<P1KeyBoardControls>().enabled || p.GetComponent<PlayerControls>().enabled) == (number == 1)) return p;
        return null;
    }

    /// <summary>How many scene objects bear that name.</summary>
    protected static int Count(string name)
    {
        int n = 0;
        foreach (GameObject go in EngineHost.Objects()) if (go.name == name) n++;
        return n;
    }

    /// <summary>The highest y the object reaches over the next frames.</summary>
    protected static float Highest(GameObject go, int frames)
    {
        float top = 0;
        for (int i = 0; i < frames; i++) { EngineHost.Step(); top = Mathf.Max(top, go.transform.position.y); }
        return top;
    }

    protected static void Hold(KeyCode key, float seconds)
    {
        EngineHost.Press(key);
        Seconds(seconds);
        EngineHost.Release(key);
        EngineHost.Step();
    }

    /// <summary>Moves a player, and the camera with it so that its bounds do not pull the player back.</summary>
    protected static void Put(GameObject go, float x, float y)
    {
        go.transform.position = new Vector3(x, y, 0);
        go.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Vector3 cam = Camera.main.transform.position;
        Camera.main.transform.position = new Vector3(x, cam.y, cam.z);
    }
}
