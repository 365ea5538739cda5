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

    protected static string Scene { get { return EngineHost.ActiveScene; } }
}
