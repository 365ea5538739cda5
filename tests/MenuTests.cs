/*
 * Exercises the main menu, the loading bar, the volume settings and character selection, and reads
 * results from scene objects, the EventSystem selection and PlayerPrefs. PlayerPrefs carry state
 * across Load calls and between scenes, so several tests write prefs before loading and read them
 * afterwards. The main menu resets the boss flags, the menu saves volumes that the control and
 * Nexus scenes read, and character selection writes each player's character.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
    /// <summary>
    /// Each use looks the EventSystem up again, so the test reads the current scene's instance
    /// rather than one kept from an earlier Load.
    /// </summary>
    static EventSystem Events { get { return GameObject.Find("EventSystem").GetComponent<EventSystem>(); } }

    [Fact]
    public void MainMenuResetsBossPrefsTogglesPanelsAndReselectsTheShownPanelsFirstButton()
    {
        // Both flags are set to false first, so the test can tell that loading the main menu
        // writes them back to true.
        PlayerPrefs.SetString("KnightAlive", "false");
        PlayerPrefs.SetString("WhomperAlive", "false");
        Load(Scenes.MainMenu);
        Assert.Equal("true", PlayerPrefs.GetString("KnightAlive"));
        Assert.Equal("true", PlayerPrefs.GetString("WhomperAlive"));

        Tap(KeyCode.DownArrow);
        Assert.Equal("Play", Events.currentSelectedGameObject.name);
        Assert.True(MenuButton.Click("Options Button"));
        // One frame lets the panel switch take effect before the test checks which panel is active
        // and that the selection was cleared.
        EngineHost.Step();
        Assert.NotNull(GameObject.Find("Options"));
        Assert.Null(GameObject.Find("Menu"));
        Assert.Null(Events.currentSelectedGameObject);
        // With the selection cleared, an arrow key must select the Options panel's Back button.
        Tap(KeyCode.UpArrow);
        Assert.Equal("Options Back", Events.currentSelectedGameObject.name);
        Assert.True(MenuButton.Click("Options Back"));
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Null(GameObject.Find("Options"));

        // The quitting flag is checked only after the confirming Quit Yes click.
        Assert.True(MenuButton.Click("Quit"));
        Assert.True(MenuButton.Click("Quit Yes"));
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void LoadLevelShowsTheLoadingImageAndFillsTheBarUntilTheSceneSwitches()
    {
        Load(Scenes.MainMenu);
        Image bar = GameObject.Find("Canvas").GetComponent<UIManager>().loadingBar;
        MenuButton.Click("Play");
        Assert.NotNull(GameObject.Find("Loading Image"));
        // On each frame while the main menu is still current, the fill must not shrink, and last
        // holds the final fill seen before the switch.
        float last = 0;
        // At most ten frames are allowed, and the loop stops as soon as the scene changes.
        for (int i = 0; i < 10 && Scene == Scenes.MainMenu; i++)
        {
            EngineHost.Step();
            if (Scene == Scenes.MainMenu) { Assert.True(bar.fillAmount >= last); last = bar.fillAmount; }
        }
        // The last fill seen must be above one half, so the bar has to advance well past its start
        // before the switch.
        Assert.True(last > 0.5f);
        Assert.Equal(Scenes.ControlSelect, Scene);
    }

    [Fact]
    public void VolumeSlidersDriveTheMenuSourcesAreSavedAndReadElsewhere()
    {
        Load(Scenes.MainMenu);
        SoundManager sound = GameObject.Find("Sound Manager").GetComponent<SoundManager>();
        Assert.Equal(1f, sound.bgm.volume);
        Assert.Equal(1f, sound.sfxSlider.value);
        // The slider is set, a frame is stepped and the scene is reloaded, which checks that the
        // value survives the reload.
        sound.bgmSlider.value = 0.5f;
        EngineHost.Step();
        Load(Scenes.MainMenu);
        sound = GameObject.Find("Sound Manager").GetComponent<SoundManager>();
        Assert.Equal(0.5f, sound.bgmSlider.value);
        sound.bgmSlider.value = 0.8f;
        sound.sfxSlider.value = 0.6f;
        // A frame is stepped so that the slider changes reach the music and effects sources.
        EngineHost.Step();
        Assert.Equal(0.8f, sound.bgm.volume);
        Assert.Equal(0.6f, sound.sfx.volume);

        // Leaving for the control scene must save both volumes as bgmVol and sfxVol, and that
        // scene's Sound Manager must read them back.
        MenuButton.Click("Play");
        Seconds(0.2f);
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("bgmVol"));
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("sfxVol"));
        SoundManager controlMusic = GameObject.Find("Sound Manager").GetComponent<SoundManager>();
        Assert.Equal(0.8f, controlMusic.bgm.volume);
        Assert.Equal(0.6f, controlMusic.sfx.volume);

        // Both characters are set before the Nexus loads. The scene must then apply the music
        // volume to Nexus Music and the effects volume to the jump pad and every player.
        PlayerPrefs.SetString("player 1 character", "Ninja");
        PlayerPrefs.SetString("player 2 character", "Shieldman");
        Load(Scenes.Nexus);
        Assert.Equal(0.8f, GameObject.Find("Nexus Music").GetComponent<AudioSource>().volume);
        Assert.Equal(0.6f, GameObject.Find("Jump Pad").GetComponent<AudioSource>().volume);
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
            Assert.Equal(0.6f, player.GetComponent<AudioSource>().volume);
    }

    static float X(string name) { return GameObject.Find(name).transform.position.x; }

    [Fact]
    public void CharacterCursorsStepJumpOverEachOtherAndStopAtTheEnds()
    {
        Load(Scenes.CharSelect);
        // Each cursor's x is compared with a portrait's x; player 1 starts on Ninja and player 2
        // on Swordswoman.
        Assert.Equal(X("Ninja"), X("Player 1 Selector"));
        Assert.Equal(X("Swordswoman"), X("Player 2 Selector"));
        Tap(KeyCode.D);
        // Player 1's right step from Ninja skips Swordswoman, where player 2 sits, and lands on
        // Shieldman; a second D moves nothing.
        Assert.Equal(X("Shieldman"), X("Player 1 Selector"));
        Tap(KeyCode.D);
        Assert.Equal(X("Shieldman"), X("Player 1 Selector"));
        Tap(KeyCode.RightArrow);
        // Player 2 cannot move right onto Shieldman while player 1 holds it, and stops on Ninja
        // when moving left.
        Assert.Equal(X("Swordswoman"), X("Player 2 Selector"));
        Tap(KeyCode.LeftArrow);
        Assert.Equal(X("Ninja"), X("Player 2 Selector"));
        Tap(KeyCode.LeftArrow);
        Assert.Equal(X("Ninja"), X("Player 2 Selector"));
        Tap(KeyCode.A);
        Assert.Equal(X("Swordswoman"), X("Player 1 Selector"));

        // A held stick steps once, even when the other cursor then leaves room for another step.
        PlayerPrefs.SetString("player 1 controls", "Controller");
        Load(Scenes.CharSelect);
        // Player 2 first moves to Shieldman, so the held stick takes player 1 only to Swordswoman.
        Tap(KeyCode.RightArrow);
        EngineHost.SetAxis("Horizontal1", 1);
        EngineHost.Step(3);
        Assert.Equal(X("Swordswoman"), X("Player 1 Selector"));
        // Player 2 jumps left to Ninja and frees Shieldman, yet the stick that is still held must
        // not step again.
        Tap(KeyCode.LeftArrow);
        EngineHost.Step(3);
        Assert.Equal(X("Swordswoman"), X("Player 1 Selector"));
        // Only a frame with the axis back at zero re-arms the stick, after which one push moves
        // player 1 to Shieldman.
        EngineHost.SetAxis("Horizontal1", 0);
        EngineHost.Step();
        EngineHost.SetAxis("Horizontal1", 1);
        EngineHost.Step();
        Assert.Equal(X("Shieldman"), X("Player 1 Selector"));
    }

    [Fact]
    public void ReadyPlayersCountDownUnreadyingCancelsAndThenTheNexusLoads()
    {
        Load(Scenes.CharSelect);
        // Q readies player 1 on Ninja and shows P1 Confirm, and Return with only one player ready
        // shows no countdown.
        Tap(KeyCode.Q);
        Assert.Equal("Ninja", PlayerPrefs.GetString("player 1 character"));
        Assert.NotNull(GameObject.Find("P1 Confirm"));
        Tap(KeyCode.Return);
        Assert.Null(GameObject.Find("Countdown Text"));
        Tap(KeyCode.RightControl);
        Assert.Equal("Swordswoman", PlayerPrefs.GetString("player 2 character"));
        Tap(KeyCode.Return);
        Assert.NotNull(GameObject.Find("Countdown Text"));
        // Q again unreadies player 1 during the countdown; the text must be gone within 1.1
        // seconds, and the scene must stay three seconds later.
        Tap(KeyCode.Q);
        Seconds(1.1f);
        Assert.Null(GameObject.Find("Countdown Text"));
        Seconds(3f);
        Assert.Equal(Scenes.CharSelect, Scene);

        Tap(KeyCode.Q);
        Tap(KeyCode.Return);
        // The value from Until must lie between 2.9 and 3.1, so the loading image appears about
        // three seconds after both players are ready again.
        float waited = Until(() => GameObject.Find("Loading Image") != null, 4f);
        Assert.InRange(waited, 2.9f, 3.1f);
        Seconds(0.2f);
        Assert.Equal(Scenes.Nexus, Scene);
    }
}
