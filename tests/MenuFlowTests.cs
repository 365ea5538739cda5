/*
 * Drives the menu scenes end to end by loading a scene, advancing time, tapping keys and then
 * checking which objects exist and which scene is current. Each test starts with its own Load
 * call. The splash tests pin the timing of the hand-offs from logo to team logo, then to the con
 * screen, then to the main menu. The control test shows that Return does nothing until both
 * players have picked. The last test chains splash, control selection and character selection into
 * the Nexus with two keyboard players.
 */
using UnityEngine;
using Xunit;

public class MenuFlowTests : Game
{
    [Fact]
    public void SplashShowsTeamLogoThenSkipsToConScreenAndMainMenu()
    {
        Load(Scenes.Splash);
        Assert.True(GameObject.Find("DP Logo").activeSelf);
        // At 3.1 seconds the first logo must already have given way to the team logo.
        Seconds(3.1f);
        Assert.NotNull(GameObject.Find("Team Logo"));
        Assert.Null(GameObject.Find("DP Logo"));
        Seconds(1f);
        Tap(KeyCode.Space);
        Assert.NotNull(GameObject.Find("Con Screen"));
        Assert.Null(GameObject.Find("Team Logo"));
        // The second Space comes 1.1 seconds into the con screen and must leave straight for the
        // main menu.
        Seconds(1.1f);
        Tap(KeyCode.Space);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void SplashReachesMainMenuWithoutKeys()
    {
        Load(Scenes.Splash);
        // 8.9 and then 0.2 seconds bracket the automatic switch: the splash must still be current
        // at 8.9 and gone by 9.1.
        Seconds(8.9f);
        Assert.Equal(Scenes.Splash, Scene);
        Seconds(0.2f);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void ControlSelectionNeedsBothPlayersBeforeReturnLoads()
    {
        Load(Scenes.ControlSelect);
        // Only player 1 has picked, with Q, so Return must leave the scene unchanged.
        Tap(KeyCode.Q);
        Tap(KeyCode.Return);
        Assert.Equal(Scenes.ControlSelect, Scene);
        Tap(KeyCode.RightControl);
        Assert.Equal("Keyboard", PlayerPrefs.GetString("player 2 controls"));
        Tap(KeyCode.Return);
        Assert.Equal("Char Selection", Scene);
    }

    [Fact]
    public void FinalScreenReturnsToMainMenuAfterSixSecondsOrOnAKey()
    {
        Load(Scenes.FinalScreen);
        // Same bracketing as the splash test: the scene must still be current at 5.9 seconds and
        // replaced by 6.1.
        Seconds(5.9f);
        Assert.Equal(Scenes.FinalScreen, Scene);
        Seconds(0.2f);
        Assert.Equal("MainMenu", Scene);

        // Reloading starts a fresh screen, so the Return tap is tested on its own.
        Load(Scenes.FinalScreen);
        Tap(KeyCode.Return);
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void TwoKeyboardPlayersGoFromTheSplashToTheNexus()
    {
        Load(Scenes.Splash);
        // 9.2 seconds is past the 9.1 by which the splash test expects the main menu.
        Seconds(9.2f);
        Assert.True(MenuButton.Click("Play"));
        Seconds(0.2f);
        Assert.Equal(Scenes.ControlSelect, Scene);
        Tap(KeyCode.Q);
        Tap(KeyCode.RightControl);
        Tap(KeyCode.Return);
        Assert.Equal(Scenes.CharSelect, Scene);
        // One frame passes after the scene change before the same three keys are tapped again,
        // this time for character selection.
        EngineHost.Step();
        Tap(KeyCode.Q);
        Tap(KeyCode.RightControl);
        Tap(KeyCode.Return);
        Seconds(4f);
        Assert.Equal(Scenes.Nexus, Scene);
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        // The order of the found players is asserted, so index 0 is the Ninja with player 1
        // keyboard controls and index 1 is the Swordswoman with player 2's.
        Assert.Equal(new[] { "Ninja(Clone)", "Swordswoman(Clone)" }, System.Array.ConvertAll(players, p => p.name));
        Assert.True(players[0].GetComponent<P1KeyBoardControls>().enabled);
        Assert.True(players[1].GetComponent<P2KeyBoardControls>().enabled);
    }
}
