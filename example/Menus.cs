// The menu scenes: "MainMenu" and "Char Selection", with their buttons wired as the scenes would.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The engine's UI button: the host's `click NAME` calls what the scene wired to it.</summary>
public class MenuButton : MonoBehaviour
{
    /// <summary>
    /// Left null, Click does nothing.
    /// </summary>
    public Action onClick;

    public void Click() { if (onClick != null) onClick(); }

    /// <summary>Clicks the active button of that name; false when there is none.</summary>
    public static bool Click(string name)
    {
        // GameObject.Find returns only active objects, so a button under a hidden panel is not
        // found. When several share a name, only one is clicked.
        GameObject go = GameObject.Find(name);
        MenuButton button = go == null ? null : go.GetComponent<MenuButton>();
        if (button == null) return false;
        button.Click();
        return true;
    }
}

public static partial class Scenes
{
    public const string MainMenu = "MainMenu";
    public const string CharSelect = "Char Selection";

    /// <summary>
    /// A button is an Image plus a MenuButton holding the callback. The returned object is already
    /// parented.
    /// </summary>
    public static GameObject Button(string name, Transform parent, Action onClick)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<MenuButton>().onClick = onClick;
        return go;
    }

    /// <summary>
    /// The loading image starts hidden with an empty bar as its child. The bar is the return value,
    /// and the image comes out through the out parameter.
    /// </summary>
    static Image LoadingScreen(out GameObject loadingImage)
    {
        loadingImage = Hidden(Obj("Loading Image"));
        Image bar = Obj("Loading Bar", loadingImage.transform).AddComponent<Image>();
        bar.fillAmount = 0;
        return bar;
    }

    static AudioSource Source(string name, Transform parent = null)
    {
        return Obj(name, parent).AddComponent<AudioSource>();
    }

    /// <summary>
    /// Only the Menu panel starts visible; the other panels are hidden.
    /// </summary>
    static void BuildMainMenu()
    {
        Camera();
        EventSystemObject();
        GameObject canvas = Obj("Canvas");
        UIManager ui = canvas.AddComponent<UIManager>();
        ui.menu = Obj("Menu", canvas.transform);
        ui.options = Hidden(Obj("Options", canvas.transform));
        ui.howToPlay = Hidden(Obj("How To Play Panel", canvas.transform));
        ui.credits = Hidden(Obj("Credits Panel", canvas.transform));
        ui.quitConfirm = Hidden(Obj("Quit Confirm", canvas.transform));
        GameObject loadingImage;
        ui.loadingBar = LoadingScreen(out loadingImage);
        ui.loadingImage = loadingImage;

        // "Play" leads to ControlSelect rather than straight to a stage.
        Button("Play", ui.menu.transform, () => ui.LoadLevel(ControlSelect));
        // Each open and back button calls the panel's toggle and ToggleMenu together, so the same
        // pair serves both going in and coming back.
        Button("Options Button", ui.menu.transform, () => { ui.ToggleOptions(); ui.ToggleMenu(); });
        Button("How To Play", ui.menu.transform, () => { ui.ToggleHowToPlay(); ui.ToggleMenu(); });
        Button("Credits", ui.menu.transform, () => { ui.ToggleCredits(); ui.ToggleMenu(); });
        Button("Quit", ui.menu.transform, () => { ui.ToggleQuit(); ui.ToggleMenu(); });
        Button("Options Back", ui.options.transform, () => { ui.ToggleOptions(); ui.ToggleMenu(); });
        Button("How To Play Back", ui.howToPlay.transform, () => { ui.ToggleHowToPlay(); ui.ToggleMenu(); });
        Button("Credits Back", ui.credits.transform, () => { ui.ToggleCredits(); ui.ToggleMenu(); });
        Button("Quit Yes", ui.quitConfirm.transform, ui.Quit);
        Button("Quit No", ui.quitConfirm.transform, () => { ui.ToggleQuit(); ui.ToggleMenu(); });
        // Each panel's own KeySelect: Up/Down picks that panel's first button while it shows.
        foreach (GameObject panel in new[] { ui.menu, ui.options, ui.howToPlay, ui.credits, ui.quitConfirm })
            panel.AddComponent<KeySelect>().firstButton = panel.transform.GetChild(0).gameObject;

        SoundManager sound = MenuMusic();
        // The sliders are added after the KeySelect loop, so "Options Back" stays child 0 of the
        // options panel.
        sound.bgmSlider = Obj("BGM Slider", ui.options.transform).AddComponent<Slider>();
        sound.sfxSlider = Obj("SFX Slider", ui.options.transform).AddComponent<Slider>();
    }

    /// <summary>The menus' music and effects; only "MainMenu" gives it sliders.</summary>
    static SoundManager MenuMusic()
    {
        // BGM and SFX are child sources of the sound manager, and the menus' sound manager gets
        // two clips.
        SoundManager sound = Obj("Sound Manager").AddComponent<SoundManager>();
        sound.bgm = Source("BGM", sound.transform);
        sound.sfx = Source("SFX", sound.transform);
        Set(sound, "audios", Clips("Menu Sound", 2));
        return sound;
    }

    static void BuildCharSelection()
    {
        Camera();
        GameObject managerObject = Obj("Char Selection Manager");
        managerObject.AddComponent<AudioSource>();
        Set(managerObject.AddComponent<PlayerAudioController>(), "soundLibrary", Clips("Select Sound", 2));
        CharSelectionManager manager = managerObject.AddComponent<CharSelectionManager>();
        // The sprites are placed left to right in the order GameStartController uses: Ninja at -4,
        // Swordswoman at 0, Shieldman at 4.
        Set(manager, "characters", new[] { Sprite("Ninja", null, -4, 0), Sprite("Swordswoman", null, 0, 0), Sprite("Shieldman", null, 4, 0) });
        Set(manager, "selectors", new[] { Sprite("Player 1 Selector"), Sprite("Player 2 Selector") });
        manager.p1SelectText = Sprite("P1 Select Text");
        manager.p2SelectText = Sprite("P2 Select Text");
        // The confirm and input-type selectors start hidden.
        manager.p1SelConfirm = Hidden(Sprite("P1 Confirm"));
        manager.p2SelConfirm = Hidden(Sprite("P2 Confirm"));
        manager.p1KeyboardSelector = Hidden(Sprite("P1 Keyboard Selector"));
        manager.p2KeyboardSelector = Hidden(Sprite("P2 Keyboard Selector"));
        manager.p1ControllerSelector = Hidden(Sprite("P1 Controller Selector"));
        manager.p2ControllerSelector = Hidden(Sprite("P2 Controller Selector"));
        manager.countdownText = Sprite("Countdown Text");
        manager.countdownHeader = Sprite("Countdown Header");
        manager.gameStarting = Sprite("Game Starting");
        // Three countdown sprites and three start-prompt sprites.
        manager.countdownNumbers = Sprites("Countdown", 3);
        manager.startSprites = Sprites("Start Prompt", 3);
        GameObject loadingImage;
        manager.loadingBar = LoadingScreen(out loadingImage);
        manager.loadingImage = loadingImage;
    }
}
