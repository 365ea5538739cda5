/*
 * Checks stage mechanisms in the Whomper, Knight and Nexus scenes: doors, gates, item pads, lifts,
 * effector pads, orbs and tutorial prompts. Players are placed with Put, and object heights,
 * sprite names and enabled flags are read after set waits. Most tests restart the match with Start
 * to change scene, while the tutorial test writes the control prefs itself.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Match
{
    /// <summary>
    /// GameObject.Find returns null for an unknown name, so reading the position then throws.
    /// </summary>
    static float Y(string name) { return GameObject.Find(name).transform.position.y; }

    [Fact]
    public void PressurePlateAndGateButtonRaiseTheirDoorsWhileHeld()
    {
        Start(Scenes.WhomperStage);
        float plateDoor = Y("Plate Door");
        Put(Player(1), 2, 1);
        Seconds(1f);
        // After a second on the plate the door must sit 50 × 0.011 = 0.55 above its start,
        // compared to 1 decimal.
        Assert.Equal(plateDoor + 50 * 0.011f, Y("Plate Door"), 1);
        Assert.Equal("Plate On", GameObject.Find("Pressure Plate").GetComponent<SpriteRenderer>().sprite.name);
        // Player 2 is put on the plate before player 1 leaves, yet the door is still expected back
        // at its start 1.4 s later.
        Put(Player(2), 2, 1);
        Seconds(0.1f);
        Put(Player(1), -6, 1);
        Seconds(1.4f);
        Assert.Equal(plateDoor, Y("Plate Door"), 1);

        Start(Scenes.KnightStage);
        float gateDoor = Y("Gate Door");
        Put(Player(1), -2, 1);
        Seconds(1f);
        // The gate door must rise 2, to 0 decimals, in a second, and be back at or under its start
        // within 1.6 s of leaving.
        Assert.Equal(gateDoor + 2, Y("Gate Door"), 0);
        Put(Player(1), -6, 1);
        Seconds(1.6f);
        Assert.True(Y("Gate Door") <= gateDoor + 0.01f);
    }

    [Fact]
    public void DoubleButtonsOpenGatesOrSpawnItemsOnlyWithBothPadsHeld()
    {
        Start(Scenes.WhomperStage);
        float gate1 = Y("Gate 1"), gate2 = Y("Gate 2");
        // Player 1 alone on one pad leaves Gate 1 exactly in place. With player 2 on the other
        // pad, Gate 1 rises 4, Gate 2 drops 3 and Gate 2's collider turns off.
        Put(Player(1), 12, 1);
        Seconds(0.5f);
        Assert.Equal(gate1, Y("Gate 1"));
        Put(Player(2), 16, 1);
        Seconds(1f);
        Assert.Equal(gate1 + 4, Y("Gate 1"), 1);
        Assert.Equal(gate2 - 3, Y("Gate 2"), 1);
        Assert.False(GameObject.Find("Gate 2").GetComponent<BoxCollider2D>().enabled);

        // Both players reach the item pads on the same frame, and an orb must spawn under each
        // item point.
        Put(Player(1), 28, 1);
        Put(Player(2), 32, 1);
        Seconds(0.2f);
        Assert.NotNull(GameObject.Find("Item Point 1").transform.Find("Spawned Orb(Clone)"));
        Assert.NotNull(GameObject.Find("Item Point 2").transform.Find("Spawned Orb(Clone)"));
        Assert.False(GameObject.Find("Item Button").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void PlatformsLoopThroughTheirPointsAndGemsSpinAndBob()
    {
        Start(Scenes.WhomperStage);
        Transform lift = GameObject.Find("Moving Platform").transform;
        foreach (string point in new[] { "Lift High", "Lift Side", "Lift Low", "Lift High" })
        {
            Vector3 target = GameObject.Find(point).transform.position;
            // Until returns less than the 4 s limit only when the lift got there, so each point
            // must be reached in turn, ending at Lift High again.
            Assert.True(Until(() => lift.position == target, 4f) < 4f, point);
        }

        Start(Scenes.Nexus);
        Transform gem = GameObject.Find("Spinning Gem").transform;
        float y = gem.position.y;
        Seconds(0.5f);
        // Half a second on, the gem must have a nonzero y rotation and a changed height.
        Assert.NotEqual(0f, gem.rotation.eulerAngles.y);
        Assert.NotEqual(y, gem.position.y);
    }

    [Fact]
    public void EffectorPadPushesOnlyWhileAJumpingPlayerIsOnIt()
    {
        Start(Scenes.WhomperStage);
        AreaEffector2D effector = GameObject.Find("Effector Pad").GetComponent<AreaEffector2D>();
        GameObject p1 = Player(1);
        // Player 2 is parked at 40, off the pad, before player 1 is put on it at 44.
        Put(Player(2), 40, 1);
        Put(p1, 44, 1);
        Seconds(0.5f);
        Assert.False(effector.enabled);
        Tap(KeyCode.W);
        // The effector is off while player 1 stands on the pad and on right after the jump tap.
        Assert.True(effector.enabled);
        float top = Highest(p1, 60);
        Seconds(1f);
        Put(p1, 41, 1);
        Seconds(0.5f);
        Tap(KeyCode.W);
        float plain = Highest(p1, 60);
        // The same jump from 41, off the pad, must peak more than 1 lower. Highest starts from 0,
        // so only heights above 0 count.
        Assert.True(top > plain + 1, top + " vs " + plain);
    }

    [Fact]
    public void HealthOrbsHealAFifthUpToTheMaximum()
    {
        Start(Scenes.Nexus);
        GameObject p1 = Player(1);
        PlayerHealth health = p1.GetComponent<PlayerHealth>();
        SpriteRenderer orb = GameObject.Find("Health Orb").GetComponent<SpriteRenderer>();
        Put(p1, 22, 1);
        Seconds(0.2f);
        Assert.True(orb.enabled);
        Put(p1, 19.5f, 1);
        health.HP = 90;
        Seconds(0.1f);
        // At full HP the orb stays shown. At 90 HP it heals to the 100 cap and hides.
        Put(p1, 22, 1);
        Seconds(0.1f);
        Assert.Equal(100f, health.HP);
        Assert.False(orb.enabled);
        Put(p1, 19.5f, 1);
        health.HP = 50;
        Seconds(0.1f);
        // While hidden it gives nothing to a player at 50, and it must be shown again within 10 s.
        Put(p1, 22, 1);
        Seconds(0.1f);
        Assert.Equal(50f, health.HP);
        Seconds(10f);
        Assert.True(orb.enabled);

        Start(Scenes.KnightStage);
        p1 = Player(1);
        health = p1.GetComponent<PlayerHealth>();
        health.HP = 50;
        Put(p1, 5, 1);
        Seconds(0.2f);
        // The one-use orb heals 50 to 70, and 0.4 s later its object is gone.
        Assert.Equal(70f, health.HP);
        Seconds(0.4f);
        Assert.Null(GameObject.Find("One Use Orb"));
    }

    [Fact]
    public void TutorialPromptsFollowTheSavedControlsAndRevealOnEntryAndHits()
    {
        // The prefs are set here rather than through Start, which would put both players on the
        // keyboard.
        PlayerPrefs.SetString("player 1 controls", "Keyboard");
        PlayerPrefs.SetString("player 2 controls", "Controller");
        PlayerPrefs.SetString("player 1 character", "Swordswoman");
        PlayerPrefs.SetString("player 2 character", "Ninja");
        Load(Scenes.Nexus);
        Assert.Equal("P1 Keyboard Prompt 1", GameObject.Find("P1 Jump Prompt").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Controller Prompt 0", GameObject.Find("P2 Move Prompt").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Null(GameObject.Find("Attack Prompt 1"));
        // Moving player 2 through the Horizontal2 axis must bring up the attack prompts within 3
        // s, checked at prompts 1 and 8.
        EngineHost.SetAxis("Horizontal2", 1);
        Until(() => GameObject.Find("Attack Prompt 1") != null, 3f);
        EngineHost.SetAxis("Horizontal2", 0);
        Assert.NotNull(GameObject.Find("Attack Prompt 8"));

        GameObject dummy = GameObject.Find("Straw Dummy");
        Assert.Null(GameObject.Find("Skill Prompt 1"));
        // A hit switches the dummy to its hit sprite and shows skill prompt 6; 0.2 s later it is
        // idle again.
        dummy.SendMessage("Damaged", 10f);
        Assert.Equal("Straw Dummy Hit", dummy.GetComponent<SpriteRenderer>().sprite.name);
        Assert.NotNull(GameObject.Find("Skill Prompt 6"));
        Seconds(0.2f);
        Assert.Equal("Straw Dummy Idle", dummy.GetComponent<SpriteRenderer>().sprite.name);

        PlayerPrefs.SetString("player 1 controls", "Controller");
        Load(Scenes.Nexus);
        // With both players on controllers, the P2 move prompt is absent and a hit shows skill
        // prompt 6 but not 2.
        Assert.Null(GameObject.Find("P2 Move Prompt"));
        GameObject.Find("Straw Dummy").SendMessage("Damaged", 10f);
        Assert.NotNull(GameObject.Find("Skill Prompt 6"));
        Assert.Null(GameObject.Find("Skill Prompt 2"));
    }
}
