using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        EngineHost.LoadScene(Scenes.Splash);
        return 0;
    }
}
