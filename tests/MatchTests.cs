/*
 * Covers match flow: spawning saved fighters, lives and game over, cheat keys, pausing, loading
 * from the pause menu and Nexus portals. Controller finds the GameController-tagged object on each
 * use, so it follows scene loads. Most tests begin with Start, which puts both players on the
 * keyboard and waits half a second.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : Match
{
    static GameStartController Controller { get { return GameObject.FindGameObjectWithTag("GameController").GetComponent<GameStartController>(); } }

    [Fact]
    public void SavedFightersSpawnWithTheirControlsAndTheCameraCentred()
    {
        PlayerPrefs.SetString("player 1 controls", "Controller");
        PlayerPrefs.SetString("player 2 controls", "Keyboard");
        PlayerPrefs.SetString("player 1 character", "Shieldman");
        PlayerPrefs.SetString("player 2 character", "Ninja");
        // Unlike Load, no frame is stepped after the scene loads, so the camera, at (-5, 1, -10),
        // and the spawn positions are read before anything moves them.
        EngineHost.LoadScene(Scenes.Nexus);
        Assert.Equal(new Vector3(-5, 1, -10), Camera.main.transform.position);
        GameObject p1 = Player(1), p2 = Player(2);
        Assert.Equal("Shieldman(Clone)", p1.name);
        // Player 1 on a controller must use PlayerControls and player 2 on the keyboard
        // P2KeyBoardControls, with the other scheme off for each.
        Assert.True(p1.GetComponent<PlayerControls>().enabled);
        Assert.False(p1.GetComponent<P1KeyBoardControls>().enabled);
        Assert.Equal("Ninja(Clone)", p2.name);
        Assert.True(p2.GetComponent<P2KeyBoardControls>().enabled);
        Assert.False(p2.GetComponent<Player2Controls>().enabled);
        Assert.Equal(GameObject.Find("Spawn 1").transform.position, p1.transform.position);
        Assert.Equal(GameObject.Find("Spawn 2").transform.position, p2.transform.position);

        // Half a second of Horizontal1 must carry player 1 past x -4.
        EngineHost.SetAxis("Horizontal1", 1);
        Seconds(0.5f);
        EngineHost.SetAxis("Horizontal1", 0);
        Assert.True(p1.transform.position.x > -4);
    }

    [Fact]
    public void LostLivesDimTheirIconsAndTheLastOneEndsTheMatch()
    {
        Start(Scenes.Nexus);
        Controller.ReduceLife();
        // After one loss Life 3 stays fully opaque, while Life 4 drops to alpha 125 and turns to
        // 80 degrees. Casting to Color32 compares alpha as a byte.
        Assert.Equal(255, ((Color32)GameObject.Find("Life 3").GetComponent<Image>().color).a);
        Assert.Equal(125, ((Color32)GameObject.Find("Life 4").GetComponent<Image>().color).a);
        Assert.Equal(80f, GameObject.Find("Life 4").transform.rotation.eulerAngles.z, 1);
        Controller.ReduceLife();
        Controller.ReduceLife();
        Controller.ReduceLife();
        // The fourth loss needs one frame before Game Over shows.
        EngineHost.Step();
        Assert.NotNull(GameObject.Find("Game Over"));
        GameObject oldController = Controller.gameObject;
        // The controller object must still exist 2.9 s later and be gone by 3.2 s, with the Nexus
        // active and no Game Over left.
        Seconds(2.9f);
        Assert.True(oldController != null);
        Seconds(0.3f);
        Assert.True(oldController == null);
        Assert.Equal(Scenes.Nexus, Scene);
        Assert.Null(GameObject.Find("Game Over"));
    }

    [Fact]
    public void CheatKeysFillUltSkillAndHealth()
    {
        Start(Scenes.Nexus);
        GameObject p1 = Player(1), p2 = Player(2);
        p2.GetComponent<PlayerHealth>().HP = 40;
        // The three keys are expected to bring both players' ult, skill and health to 100 and set
        // ultReady.
        Tap(KeyCode.F1);
        Tap(KeyCode.F2);
        Tap(KeyCode.F3);
        foreach (GameObject p in new[] { p1, p2 })
        {
            Assert.Equal(100f, p.GetComponent<UltController>().ultAmount);
            Assert.True(p.GetComponent<UltController>().ultReady);
            Assert.Equal(100f, p.GetComponent<SkillChargeController>().skillCharge);
            Assert.Equal(100f, p.GetComponent<PlayerHealth>().HP);
        }
    }

    [Fact]
    public void EscapePausesAndResumesWithMenuCursorAndSound()
    {
        Start(Scenes.Nexus);
        GameObject p1 = Player(1);
        Assert.False(Cursor.visible);
        Tap(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(GameObject.Find("Pause Menu"));
        Assert.True(Cursor.visible);
        Assert.True(AudioListener.pause);
        float x = p1.transform.position.x;
        // With time stopped, Seconds still steps frames, but a held D must not move player 1 at
        // all.
        Hold(KeyCode.D, 0.5f);
        Assert.Equal(x, p1.transform.position.x);

        // Click returns true when a button was clicked; the same button opens the How To Play
        // panel and then closes it.
        Assert.True(MenuButton.Click("Pause How To Play Button"));
        Assert.NotNull(GameObject.Find("Pause How To Play"));
        Assert.True(MenuButton.Click("Pause How To Play Button"));
        Assert.Null(GameObject.Find("Pause How To Play"));

        Tap(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("Pause Menu"));
        Assert.False(Cursor.visible);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void PauseMenuLoadsTheNexusWithTheLoadingBar()
    {
        Start(Scenes.KnightStage);
        Tap(KeyCode.Escape);
        // The load starts only after Back To Nexus and then the Nexus Yes confirmation.
        MenuButton.Click("Back To Nexus");
        Assert.True(MenuButton.Click("Nexus Yes"));
        // The bar is taken now, while Controller still finds this scene's controller.
        Image bar = Controller.GetComponent<GameUIManager>().loadingBar;
        Seconds(0.06f);
        // Within 0.06 s the loading image must show a partly filled bar; by 0.16 s the Nexus is
        // loaded with time and audio running.
        Assert.NotNull(GameObject.Find("Loading Image"));
        Assert.True(bar.fillAmount > 0);
        Seconds(0.1f);
        Assert.Equal(Scenes.Nexus, Scene);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void LockedBossPortalIsBlackAndInactiveAnOpenOneLoadsItsStage()
    {
        // With the Whomper flagged not alive, its portal is absent and its frame black, while the
        // Knight portal exists.
        PlayerPrefs.SetString("KnightAlive", "true");
        PlayerPrefs.SetString("WhomperAlive", "false");
        Start(Scenes.Nexus);
        Assert.Null(GameObject.Find("Whomper Portal"));
        Assert.Equal(Color.black, GameObject.Find("Whomper Portal Frame").GetComponent<SpriteRenderer>().color);
        Assert.NotNull(GameObject.Find("Knight Portal"));
        // Standing at 38 keeps the Nexus, while at 30 the Knight stage loads within 0.1 s.
        Put(Player(1), 38, 1);
        Seconds(0.2f);
        Assert.Equal(Scenes.Nexus, Scene);
        Put(Player(1), 30, 1);
        Seconds(0.1f);
        Assert.Equal(Scenes.KnightStage, Scene);
    }

    [Fact]
    public void ExitPortalAppearsOnceBothBossesFallAndWakesAfterItsTimer()
    {
        PlayerPrefs.SetString("KnightAlive", "false");
        PlayerPrefs.SetString("WhomperAlive", "true");
        Start(Scenes.Nexus);
        Assert.Null(GameObject.Find("Nexus Exit Portal"));
        // The pref changes after load, and one Step is enough for the exit portal to appear.
        PlayerPrefs.SetString("WhomperAlive", "false");
        EngineHost.Step();
        Assert.NotNull(GameObject.Find("Nexus Exit Portal"));
        // 1.8 s on the portal loads nothing. After 0.4 s off it and a return, the final screen
        // loads within 0.1 s.
        Put(Player(1), 46, 1);
        Seconds(1.8f);
        Assert.Equal(Scenes.Nexus, Scene);
        Put(Player(1), 40, 1);
        Seconds(0.4f);
        Put(Player(1), 46, 1);
        Seconds(0.1f);
        Assert.Equal(Scenes.FinalScreen, Scene);
    }
}
