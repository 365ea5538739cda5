/*
 * Plays the Knight and Whomper boss stages through EngineHost, steering both players with held
 * keys and checking the knight's targeting, attacks, crystal and turrets, healing orbs, music
 * swaps, a death that is handled once, and the walk into the exit portal. Walk presses keys, polls
 * with Until and releases them, and WalkPast builds on it to stop once player 1 passes an x. Most
 * waits compare Until's result with the limit they passed, so each such assert fails when the
 * condition did not come before that limit.
 */
using UnityEngine;
using Xunit;

public class BossTests : Match
{
    static GameObject Knight { get { return GameObject.Find("Knight"); } }
    static KnightState State { get { return Knight.GetComponent<KnightState>(); } }

    /// <summary>Both players walk, holding the given keys, until the condition holds (10 s at most).</summary>
    static void Walk(System.Func<bool> until, params KeyCode[] keys)
    {
        // Keys are held only while Until polls, and the extra Step afterwards runs one frame with
        // them released before the caller checks anything.
        EngineHost.Press(keys);
        Until(until, 10f);
        EngineHost.Release(keys);
        EngineHost.Step();
    }

    /// <summary>Both players walk right until player 1 has passed x.</summary>
    static void WalkPast(float x) { Walk(() => Player(1).transform.position.x >= x, KeyCode.D, KeyCode.RightArrow); }

    [Fact]
    public void KnightWaitsForTheBoundaryThenTargetsFacesAndChases()
    {
        Start(Scenes.KnightStage);
        // Three seconds with no player across the boundary must leave the knight with no target
        // and still at its start x of 22.
        Seconds(3f);
        Assert.Null(State.GetSet_target);
        Assert.Equal(22f, Knight.transform.position.x);
        // Passing x 14 is what must set crossed and give the knight a target.
        WalkPast(14f);
        Assert.True(State.crossed);
        Assert.NotNull(State.GetSet_target);
        System.Collections.Generic.List<AudioClip> sounds = Knight.GetComponent<Knight_Sound>().sfx.played;
        int before = sounds.Count;
        // Every one of the next 50 frames is checked, not only the last, so one frame spent facing
        // right while it chases the players on its left fails the test.
        for (int frame = 0; frame < 50; frame++)
        {
            EngineHost.Step();
            Assert.False(State.GetSet_facingRight, "faces away from the players on its left at frame " + frame);
        }
        Assert.True(Knight.transform.position.x < 22f);
        // The chase sound plays as a chase starts, not on every frame of it.
        Assert.InRange(sounds.Count - before, 0, 1);

        GameObject p1 = Player(1);
        // Walking three units past the knight puts player 1 on its right; within 0.1 s it must
        // turn, and turning shows as a negative x scale.
        WalkPast(Knight.transform.position.x + 3);
        Seconds(0.1f);
        Assert.True(State.GetSet_facingRight);
        Assert.True(Knight.transform.localScale.x < 0);
    }

    [Fact]
    public void KnightSlashesStabsAndSummonsACrystalAfterTheirCooldowns()
    {
        Start(Scenes.KnightStage);
        GameObject p1 = Player(1);
        PlayerHealth health = p1.GetComponent<PlayerHealth>();
        WalkPast(16f);
        // The power slash must land within 10 s and leave 40 of 100 HP; HP is then set back to
        // 100, so the triple stab's hit reads as 60 whichever player the knight targets.
        Assert.True(Until(() => GameObject.Find("Power Slash(Clone)") != null, 10f) < 10f);
        EngineHost.Step();
        Assert.Equal(40f, health.HP);
        health.HP = 100;
        Assert.True(Until(() => GameObject.Find("Triple Stab 1(Clone)") != null, 10f) < 10f);
        EngineHost.Step();
        // The knight may have picked the other player by now (its random retarget).
        Assert.Equal(60f, State.GetSet_target.GetComponent<PlayerHealth>().HP);
        // Player 1 is made invulnerable for the wait of up to 20 s for the crystal summon.
        health.Invulnerable = true;
        Assert.True(Until(() => GameObject.Find("Crystal Object(Clone)") != null, 20f) < 20f);
        Assert.True(State.GetSet_Crystals_AreAlive);
    }

    [Fact]
    public void APlayerTheKnightHurtIsHealedByTheStagesOrbs()
    {
        Start(Scenes.KnightStage);
        PlayerHealth health = Player(1).GetComponent<PlayerHealth>();
        WalkPast(16f);
        // Once the knight has hurt player 1, walking left below x 4 and then below 2 passes two
        // orbs, each adding exactly 20 HP to the hurt value; the first must be gone within half a
        // second of use.
        Assert.True(Until(() => health.HP < 100, 10f) < 10f);
        float hurt = health.HP;
        Walk(() => Player(1).transform.position.x < 4, KeyCode.A);
        Assert.Equal(hurt + 20, health.HP);
        Seconds(0.5f);
        Assert.Null(GameObject.Find("One Use Orb"));
        Walk(() => Player(1).transform.position.x < 2, KeyCode.A);
        Assert.Equal(hurt + 40, health.HP);
    }

    [Fact]
    public void KnightMusicSwapsOnceTheBossIsInViewAndAPlayerCrossed()
    {
        Start(Scenes.KnightStage);
        AudioSource bgm = GameObject.Find("Knight Music").GetComponent<AudioSource>();
        Assert.Equal("Knight Music 0", bgm.clip.name);
        Seconds(1f);
        Assert.Equal("Knight Music 0", bgm.clip.name);
        // At x 7 the track must not change yet; past x 8 it swaps within 0.1 s, and a second later
        // Play must have run exactly twice in all, not once a frame.
        WalkPast(7f);
        Assert.Equal("Knight Music 0", bgm.clip.name);
        WalkPast(8f);
        Seconds(0.1f);
        Assert.Equal("Knight Music 1", bgm.clip.name);
        Seconds(1f);
        Assert.Equal(2, bgm.played.Count);
    }

    [Fact]
    public void KnightDiesOnceAfterAChaseAndTheCameraShowsTheVictoryAndTheExitPortal()
    {
        Start(Scenes.KnightStage);
        WalkPast(8f);
        Seconds(1f);
        Assert.True(Knight.transform.position.x < 22f);
        GameObject body = GameObject.Find("Knight Body");
        // 600 damage kills the knight; setting KnightAlive back to "true" and hitting again must
        // leave it "true", which shows the death handling runs only once.
        body.SendMessage("Damaged", 600f);
        EngineHost.Step();
        Assert.False(body.GetComponent<Knight_Health>().IsAlive);
        Assert.Equal("false", PlayerPrefs.GetString("KnightAlive"));
        Assert.False(State.enabled);
        PlayerPrefs.SetString("KnightAlive", "true");
        body.SendMessage("Damaged", 10f);
        EngineHost.Step();
        Assert.Equal("true", PlayerPrefs.GetString("KnightAlive"));

        Transform cam = Camera.main.transform;
        float x = Player(1).transform.position.x;
        // After the death, holding D for 0.3 s must not move player 1, and a second later the
        // camera must be centred on the body to one decimal.
        Hold(KeyCode.D, 0.3f);
        Assert.Equal(x, Player(1).transform.position.x);
        Seconds(1f);
        Assert.Equal(body.transform.position.x, cam.position.x, 1);
        Assert.NotNull(GameObject.Find("Victory Banner"));
        // Counted from the death: the banner is up at about 1.3 s, the portal exists by about 5.3
        // s, and the banner is gone by about 9.3 s.
        Seconds(4f);
        Assert.NotNull(GameObject.Find("Exit Portal(Clone)"));
        Seconds(4f);
        Assert.Null(GameObject.Find("Victory Banner"));
        WalkIntoTheExitPortal();
    }

    /// <summary>After a boss's death both players stand on the floor and walk right into the exit portal.</summary>
    static void WalkIntoTheExitPortal()
    {
        // Both players must stand at y 1 to two decimals before walking right; Walk gives up after
        // 10 s, so the scene must switch to the Nexus by then.
        Assert.Equal(1f, Player(1).transform.position.y, 2);
        Assert.Equal(1f, Player(2).transform.position.y, 2);
        Walk(() => Scene == Scenes.Nexus, KeyCode.D, KeyCode.RightArrow);
        Assert.Equal(Scenes.Nexus, Scene);
    }

    [Fact]
    public void CrystalWakesTheTurretsThatShootAndItsFallDropsThemForIdleOnes()
    {
        Start(Scenes.KnightStage);
        // The stage opens with three turrets on each side, and the right ones start idle with
        // MovingPlatformBehaviour disabled.
        Assert.Equal(3, Count("Turret Shoot Left(Clone)"));
        Assert.Equal(3, Count("Turret Shoot Right(Clone)"));
        GameObject turret = GameObject.Find("Turret Shoot Right(Clone)");
        Assert.False(turret.GetComponent<MovingPlatformBehaviour>().enabled);
        WalkPast(16f);
        Player(1).GetComponent<PlayerHealth>().Invulnerable = true;
        Until(() => GameObject.Find("Crystal Object(Clone)") != null, 25f);
        GameObject crystal = GameObject.Find("Crystal Object(Clone)");
        EngineHost.Step();
        // One frame after the crystal appears the turrets wake, a bullet must show within 3 s, and
        // player 2 must lose HP within 6 s in steps of 5.
        Assert.True(turret.GetComponent<MovingPlatformBehaviour>().enabled);
        Assert.True(Until(() => Count("Turret Shoot Right Bullet(Clone)") > 0, 3f) < 3f);
        PlayerHealth p2 = Player(2).GetComponent<PlayerHealth>();
        Assert.True(Until(() => p2.HP < 100, 6f) < 6f);
        Assert.Equal(0f, (100 - p2.HP) % 5);

        float y = turret.transform.position.y;
        // 300 damage breaks the crystal: after 0.5 s it still exists, with its clip set to Crystal
        // Hit; by 1.1 s it is gone and the turret has dropped; by 2.3 s three new idle turrets
        // have replaced it.
        crystal.SendMessage("Damaged", 300f);
        Seconds(0.5f);
        Assert.False(State.GetSet_Crystals_AreAlive);
        Assert.NotNull(crystal);
        Assert.Equal("Crystal Hit", crystal.GetComponent<AudioSource>().clip.name);
        Seconds(0.6f);
        // crystal == null goes through UnityEngine.Object's == operator, which Assert.Null, a
        // plain reference check, would bypass.
        Assert.True(crystal == null);
        Assert.True(turret.transform.position.y < y);
        Seconds(1.2f);
        Assert.True(turret == null);
        Assert.Equal(3, Count("Turret Shoot Right(Clone)"));
        Assert.False(GameObject.Find("Turret Shoot Right(Clone)").GetComponent<MovingPlatformBehaviour>().enabled);
    }

    [Fact]
    public void WhomperTakesDamageDiesOnceAndItsMusicSwapsOnCrossing()
    {
        Start(Scenes.WhomperStage);
        AudioSource bgm = GameObject.Find("Level Music").GetComponent<AudioSource>();
        Assert.Equal("Whomper Music 0", bgm.clip.name);
        WalkPast(7f);
        Assert.Equal("Whomper Music 0", bgm.clip.name);
        WalkPast(8f);
        Seconds(0.1f);
        Assert.Equal("Whomper Music 1", bgm.clip.name);

        GameObject body = GameObject.Find("Whomper Body");
        WhomperHealth health = body.GetComponent<WhomperHealth>();
        // 100 damage must leave 400 HP and tint the body, which is white again within 0.2 s; the
        // following 400 damage kills it.
        body.SendMessage("Damaged", 100f);
        Assert.Equal(400f, health.HP);
        Assert.NotEqual(Color.white, body.GetComponent<SpriteRenderer>().color);
        Seconds(0.2f);
        Assert.Equal(Color.white, body.GetComponent<SpriteRenderer>().color);
        body.SendMessage("Damaged", 400f);
        EngineHost.Step();
        Assert.False(health.IsAlive);
        Assert.Equal("false", PlayerPrefs.GetString("WhomperAlive"));
        PlayerPrefs.SetString("WhomperAlive", "true");
        body.SendMessage("Damaged", 10f);
        EngineHost.Step();
        Assert.Equal("true", PlayerPrefs.GetString("WhomperAlive"));
        Seconds(1f);
        // A second after the death the camera must be at x 22, to one decimal.
        Assert.Equal(22f, Camera.main.transform.position.x, 1);
        Assert.NotNull(GameObject.Find("Victory Banner"));
        Seconds(4f);
        Assert.NotNull(GameObject.Find("Exit Portal(Clone)"));
        Seconds(4f);
        WalkIntoTheExitPortal();
    }
}
