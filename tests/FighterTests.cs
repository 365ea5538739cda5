/*
 * Plays each of the three fighters against the Whomper and checks the damage, skill charge and ult
 * numbers their attacks give. Every test starts with Ready, which loads the stage with player 1 as
 * the chosen fighter and a Ninja as player 2, then uses BossAt to slide the boss to a set gap.
 * Input then goes through the Tap, Hold and Seconds helpers of the Game and Match base classes.
 * Boss, Skill and Ult read live components on each call, so they stay valid after a test reloads
 * the stage.
 */
using UnityEngine;
using Xunit;

/// <summary>The three fighters against the Whomper, a still 3-wide target placed in front of player 1.</summary>
public class FighterTests : Match
{
    /// <summary>
    /// Unity names an instantiated copy "Whomper Body(Clone)", so this lookup keeps finding the
    /// stage's own body even after a test adds a second one.
    /// </summary>
    static WhomperHealth Boss { get { return GameObject.Find("Whomper Body").GetComponent<WhomperHealth>(); } }
    static float Skill(GameObject p) { return p.GetComponent<SkillChargeController>().skillCharge; }
    static float Ult(GameObject p) { return p.GetComponent<UltController>().ultAmount; }

    /// <summary>
    /// Calling it again reloads the scene, as BombAndBlastHitEachEnemyOnce does; the player is
    /// returned after Start's half second and BossAt's 0.1 s.
    /// </summary>
    static GameObject Ready(string fighter, float gap)
    {
        Start(Scenes.WhomperStage, fighter, "Ninja");
        BossAt(gap);
        return Player(1);
    }

    /// <summary>Moves the Whomper so that its near edge is gap in front of player 1's centre.</summary>
    static void BossAt(float gap)
    {
        Transform whomper = GameObject.Find("Whomper").transform;
        // Adding 1.5, half the 3-wide body, puts the near edge at the gap: with player 1 at x 0
        // and gap 1 the centre lands at 2.5. y is kept and z is forced to 0.
        whomper.position = new Vector3(Player(1).transform.position.x + gap + 1.5f, whomper.position.y, 0);
        Seconds(0.1f);
    }

    [Fact]
    public void SwordswomanQuickAndGroundedStrongAttacksDamageAndCharge()
    {
        GameObject p1 = Ready("Swordswoman", 1f);
        // From 1 away the quick attack takes 500 to 490 and adds 5 skill and 1 ult; the strong
        // attack then takes 30 more and adds 30 skill, so 5 + 30 = 35.
        Tap(KeyCode.Q);
        Seconds(0.5f);
        Assert.Equal(490f, Boss.HP);
        Assert.Equal(5f, Skill(p1));
        Assert.Equal(1f, Ult(p1));
        Tap(KeyCode.E);
        Seconds(1f);
        Assert.Equal(460f, Boss.HP);
        Assert.Equal(35f, Skill(p1));
        // A strong attack pressed 0.1 s after a jump must leave HP at 460, so only the grounded
        // one deals damage.
        Tap(KeyCode.W);
        Seconds(0.1f);
        Tap(KeyCode.E);
        Seconds(1f);
        Assert.Equal(460f, Boss.HP);
    }

    [Fact]
    public void SwordswomanDashAndMultihitNeedAndSpendTheirCharge()
    {
        GameObject p1 = Ready("Swordswoman", 8.5f);
        float x = p1.transform.position.x;
        // 19 charge must leave the player in place, to 2 decimals, while 20 dashes it more than 3
        // to the right and empties the charge; 20 is the least that works.
        p1.GetComponent<SkillChargeController>().skillCharge = 19;
        Tap(KeyCode.R);
        Seconds(0.5f);
        Assert.Equal(x, p1.transform.position.x, 2);
        p1.GetComponent<SkillChargeController>().skillCharge = 20;
        Tap(KeyCode.R);
        Seconds(0.5f);
        Assert.True(p1.transform.position.x > x + 3);
        Assert.Equal(0f, Skill(p1));

        // Multihit lands from as far as the quick attack reaches.
        BossAt(1.5f);
        // BossAt measures from where the dash stopped. The quick attack's 10 damage shows the boss
        // sits within its reach.
        Tap(KeyCode.Q);
        Seconds(0.5f);
        Assert.Equal(490f, Boss.HP);
        p1.GetComponent<SkillChargeController>().skillCharge = 35;
        // Player 2's star passes through the strike box on its way to the boss.
        Put(Player(2), p1.transform.position.x - 1, p1.transform.position.y);
        // Both keys go down on the same frame. The bound 490 - 4 × 40 - 10 = 320 allows four
        // 40-point strikes and one 10-point star, and the check is only an upper limit on HP.
        Tap(KeyCode.T, KeyCode.RightControl);
        Seconds(1.4f);
        Assert.Equal(0f, Skill(p1));
        Assert.True(Boss.HP <= 490 - 4 * 40 - 10, "multihit strikes " + Boss.HP);

        // A dash pressed during a quick attack starts after it and spends its charge once.
        Hold(KeyCode.A, 0.1f);
        x = p1.transform.position.x;
        p1.GetComponent<SkillChargeController>().skillCharge = 40;
        Tap(KeyCode.Q);
        // R is pressed two frames after Q, while the quick attack still runs; 40 - 20 = 20 left
        // shows the dash cost was taken once.
        Tap(KeyCode.R);
        Seconds(0.8f);
        Assert.True(p1.transform.position.x < x - 3);
        Assert.Equal(20f, Skill(p1));
    }

    [Fact]
    public void SwordswomanSmiteSummonsSwordsOnTheBoss()
    {
        GameObject p1 = Ready("Swordswoman", 8.5f);
        Tap(KeyCode.F1);
        Tap(KeyCode.F);
        Assert.Equal(0f, Ult(p1));
        Seconds(1.1f);
        // Exactly one Smite object is expected after 1.1 s. 3 s later the loss must be a whole
        // number of 25-point hits, such as 500 - 75 = 425.
        Assert.Equal(1, Count("Smite(Clone)"));
        Seconds(3f);
        Assert.True(Boss.HP < 500 && (500 - Boss.HP) % 25 == 0, "smite " + Boss.HP);
    }

    [Fact]
    public void SwordHitsEachEnemyOncePerSwing()
    {
        GameObject p1 = Ready("Swordswoman", 1f);
        // The copy starts at (0, 10), away from the fight, and the extra Step gives it a frame in
        // the scene before the swing.
        GameObject second = Object.Instantiate(GameObject.Find("Whomper Body"), new Vector3(0, 10, 0), Quaternion.identity);
        EngineHost.Step();
        // Q stays held through the swing so the Sword object still exists while the copy is moved
        // in, out and back in.
        EngineHost.Press(KeyCode.Q);
        Seconds(0.1f);
        Vector3 inSword = GameObject.Find("Sword").transform.position;
        second.transform.position = inSword;
        Seconds(0.04f);
        second.transform.position = new Vector3(0, 10, 0);
        Seconds(0.04f);
        second.transform.position = inSword;
        Seconds(0.04f);
        EngineHost.Release(KeyCode.Q);
        Seconds(0.5f);
        // Both bodies end at 490, so entering the same swing a second time must not hit the copy
        // again.
        Assert.Equal(490f, Boss.HP);
        Assert.Equal(490f, second.GetComponent<WhomperHealth>().HP);
    }

    [Fact]
    public void NinjaStarChargesSkillAndTheBombNeedsChargeAndExplodes()
    {
        GameObject p1 = Ready("Ninja", 8.5f);
        Tap(KeyCode.Q);
        Seconds(1f);
        Assert.Equal(490f, Boss.HP);
        Assert.Equal(10f, Skill(p1));
        Assert.Equal(1f, Ult(p1));

        BossAt(2.5f);
        // With only the 10 skill the star gave, E makes no bomb. At 25 it makes one and empties
        // the charge.
        Tap(KeyCode.E);
        Seconds(0.5f);
        Assert.Equal(0, Count("Bomb(Clone)"));
        p1.GetComponent<SkillChargeController>().skillCharge = 25;
        Tap(KeyCode.E);
        Seconds(0.5f);
        Assert.Equal(1, Count("Bomb(Clone)"));
        Assert.Equal(0f, Skill(p1));
        // The bomb must deal nothing for 2.8 s after the throw and have dealt 30 by 3.4 s.
        Seconds(2.3f);
        Assert.Equal(490f, Boss.HP);
        Seconds(0.6f);
        Assert.Equal(460f, Boss.HP);
    }

    [Fact]
    public void NinjaPoisonDartTicksFiveTimesAndTripleThrowThrowsThree()
    {
        GameObject p1 = Ready("Ninja", 8.5f);
        // 20 charge fires no dart, but 21 does and leaves 1. The dart costs 20, needs more than
        // that, and hits for 30 at once.
        p1.GetComponent<SkillChargeController>().skillCharge = 20;
        Tap(KeyCode.R);
        Seconds(1f);
        Assert.Equal(500f, Boss.HP);
        p1.GetComponent<SkillChargeController>().skillCharge = 21;
        Tap(KeyCode.R);
        Seconds(1f);
        Assert.Equal(470f, Boss.HP);
        Assert.Equal(1f, Skill(p1));
        // After 10.5 s five ticks of 7.5 are expected: 470 - 37.5 = 432.5.
        Seconds(10.5f);
        Assert.Equal(470f - 5 * 7.5f, Boss.HP);

        // The triple throw keeps the same rule at 35: 35 fails, while 36 throws three 15-point
        // stars and leaves 1.
        p1.GetComponent<SkillChargeController>().skillCharge = 35;
        Tap(KeyCode.T);
        Seconds(1f);
        Assert.Equal(432.5f, Boss.HP);
        p1.GetComponent<SkillChargeController>().skillCharge = 36;
        Tap(KeyCode.T);
        Seconds(1f);
        Assert.Equal(432.5f - 3 * 15, Boss.HP);
        Assert.Equal(1f, Skill(p1));
    }

    [Fact]
    public void ShadowCloneFollowsBehindAttacksWithThePlayerAndGoesWhenTheUltEnds()
    {
        // The 18.5 gap keeps the boss out of reach, so only objects, positions and charge are
        // checked.
        GameObject p1 = Ready("Ninja", 18.5f);
        Tap(KeyCode.F1);
        Tap(KeyCode.F);
        Seconds(1.7f);
        Transform clone = p1.transform.Find("Shadow Clone(Clone)");
        Assert.NotNull(clone);
        Assert.Equal(p1.transform.position.x - 0.45f, clone.position.x, 2);
        Hold(KeyCode.D, 0.5f);
        Assert.Equal(p1.transform.position.x - 0.45f, clone.position.x, 2);
        p1.GetComponent<SkillChargeController>().skillCharge = 40;
        // After one Step the clone's own SkillChargeController is expected to show the 40 set on
        // player 1.
        EngineHost.Step();
        Assert.Equal(40f, Skill(clone.gameObject));
        EngineHost.Press(KeyCode.Q);
        Seconds(0.36f);
        EngineHost.Release(KeyCode.Q);
        // Two stars from one held Q: one from the player and one from the clone.
        Assert.Equal(2, Count("Throwing Star(Clone)"));

        // Quick and strong attack pressed together: each of the two throws a star, then one bomb.
        Seconds(0.5f);
        p1.GetComponent<SkillChargeController>().skillCharge = 50;
        Tap(KeyCode.Q, KeyCode.E);
        Seconds(1f);
        // Two bombs, but charge is 50 - 25 = 25, so player 1 paid for one bomb only.
        Assert.Equal(2, Count("Bomb(Clone)"));
        Assert.Equal(25f, Skill(p1));
        Seconds(14f);
        // After 14 s more the clone is destroyed, which Unity's == reports as null, and the ult is
        // over.
        Assert.True(clone == null);
        Assert.False(p1.GetComponent<UltController>().ultActive);
    }

    [Fact]
    public void ShieldmanBashBlastAndAHeldShieldThatDrainsCharge()
    {
        GameObject p1 = Ready("Shieldman", 1f);
        // A bash from 1 away deals 20 and adds 20 skill and 2 ult.
        Tap(KeyCode.Q);
        Seconds(0.7f);
        Assert.Equal(480f, Boss.HP);
        Assert.Equal(20f, Skill(p1));
        Assert.Equal(2f, Ult(p1));

        p1.GetComponent<SkillChargeController>().skillCharge = 40;
        // The blast deals 40 and costs 35: 40 - 35 = 5.
        Tap(KeyCode.R);
        Seconds(1.5f);
        Assert.Equal(440f, Boss.HP);
        Assert.Equal(5f, Skill(p1));

        p1.GetComponent<SkillChargeController>().skillCharge = 50;
        PlayerHealth health = p1.GetComponent<PlayerHealth>();
        // With E held for a second, the shield is up and charge has drained from 50 to about 40,
        // checked to 0 decimals. A 30-point hit then leaves HP at 100.
        EngineHost.Press(KeyCode.E);
        Seconds(1f);
        Assert.True(health.Invulnerable);
        Assert.Equal(40f, Skill(p1), 0);
        p1.SendMessage("Damaged", 30f);
        Assert.Equal(100f, health.HP);
        EngineHost.Release(KeyCode.E);
        Seconds(0.1f);
        Assert.False(health.Invulnerable);
        Seconds(0.5f);

        // Frames faster than the physics steps (half time scale): a release between steps still drops it.
        for (int frames = 0; frames < 2; frames++)
        {
            // On the first pass no frame runs at half time scale before the release, and on the
            // second pass one does. Either way the shield must be down once time is back to
            // normal.
            EngineHost.Press(KeyCode.E);
            Seconds(0.2f);
            Assert.True(health.Invulnerable);
            Time.timeScale = 0.5f;
            EngineHost.Step(frames);
            EngineHost.Release(KeyCode.E);
            Seconds(0.2f);
            Time.timeScale = 1;
            Assert.False(health.Invulnerable);
            Seconds(0.5f);
        }

        // With 5 charge a held E must never raise the shield.
        p1.GetComponent<SkillChargeController>().skillCharge = 5;
        EngineHost.Press(KeyCode.E);
        Seconds(1f);
        Assert.False(health.Invulnerable);
        EngineHost.Release(KeyCode.E);
    }

    [Fact]
    public void ShieldmanDeploysAtMostTwoTurretsThatEachShootTheirOwnWayAndExpire()
    {
        GameObject p1 = Ready("Shieldman", 8.5f);
        ShieldAttack shield = p1.GetComponent<ShieldAttack>();
        p1.GetComponent<SkillChargeController>().skillCharge = 100;
        Hold(KeyCode.A, 0.1f);
        // Facing left, the first T places a turret and charge drops from 100 to 70.
        Tap(KeyCode.T);
        Seconds(0.5f);
        Assert.Equal(1, shield.turretsDeployed);
        Assert.Equal(70f, Skill(p1));
        // A shot that starts less than 1 to the right of this x is counted below as fired by the
        // left turret.
        float leftTurret = GameObject.Find("Turret Sphere(Clone)").transform.position.x;
        Hold(KeyCode.D, 0.5f);
        Tap(KeyCode.T);
        Seconds(0.5f);
        // Of the two taps made after turning right, only one places a turret: 100 - 30 - 30 = 40
        // shows the refused tap cost nothing.
        Tap(KeyCode.T);
        Seconds(0.5f);
        Assert.Equal(2, shield.turretsDeployed);
        Assert.Equal(2, Count("Turret Sphere(Clone)"));
        Assert.Equal(40f, Skill(p1));

        // Each shot flies on from the side of the turret that fired it: left of the first, right of the second.
        var born = new System.Collections.Generic.Dictionary<GameObject, float>();
        int left = 0, right = 0;
        for (int frame = 0; frame < 150; frame++)
        {
            EngineHost.Step();
            foreach (GameObject shot in EngineHost.Objects())
            {
                if (shot.name != "Turret Shot(Clone)") continue;
                float x = shot.transform.position.x, start;
                // The first x seen for each shot is stored. A shot still at that x is skipped
                // until it moves, and then its direction is checked against its turret.
                if (!born.TryGetValue(shot, out start)) { born[shot] = x; continue; }
                if (x == start) continue;
                bool fromLeftTurret = start < leftTurret + 1;
                Assert.Equal(fromLeftTurret, x < start);
                if (fromLeftTurret) left++; else right++;
            }
        }
        Assert.True(left > 0 && right > 0, left + " left, " + right + " right");
        // Both directions must have been seen, and by then the boss must be at 420 or below.
        Assert.True(Boss.HP <= 420, "turret shots " + Boss.HP);
        Seconds(5f);
        Assert.Equal(0, shield.turretsDeployed);
        Assert.Equal(0, Count("Turret Sphere(Clone)"));
    }

    [Fact]
    public void ShieldmanBubbleUltShieldsEveryPlayerWhileItLasts()
    {
        GameObject p1 = Ready("Shieldman", 8.5f);
        GameObject p2 = Player(2);
        // Player 2's charge is set before the ult so that its return afterwards can be checked.
        p2.GetComponent<SkillChargeController>().skillCharge = 30;
        Tap(KeyCode.F1);
        Tap(KeyCode.F);
        Seconds(1.2f);
        Assert.NotNull(p1.transform.Find("Personal Bubble(Clone)"));
        Assert.NotNull(p2.transform.Find("Personal Bubble(Clone)"));
        Assert.True(p2.GetComponent<PlayerHealth>().Invulnerable);
        // Inside the bubble a 40-point hit leaves HP at 100 and skill reads 100.
        p2.SendMessage("Damaged", 40f);
        Assert.Equal(100f, p2.GetComponent<PlayerHealth>().HP);
        Assert.Equal(100f, Skill(p2));
        Assert.True(p1.GetComponent<UltController>().ultActive);
        // Within 17 s the ult ends: the bubble and invulnerability are gone, and skill is back to
        // the 30 set before.
        Seconds(17f);
        Assert.False(p1.GetComponent<UltController>().ultActive);
        Assert.Null(p2.transform.Find("Personal Bubble(Clone)"));
        Assert.False(p2.GetComponent<PlayerHealth>().Invulnerable);
        Assert.Equal(30f, Skill(p2));
    }

    /// <summary>Moves a second Whomper into an attack, out and back in, while the attack lasts.</summary>
    static WhomperHealth InAndOut(string attack)
    {
        GameObject second = Object.Instantiate(GameObject.Find("Whomper Body"), new Vector3(0, 10, 0), Quaternion.identity);
        // Waits up to 4 s for the named attack object, then moves the copy in, out and back in at
        // 0.04 s steps, as in SwordHitsEachEnemyOncePerSwing.
        Until(() => GameObject.Find(attack) != null, 4f);
        Vector3 inside = GameObject.Find(attack).transform.position;
        second.transform.position = inside;
        Seconds(0.04f);
        second.transform.position = new Vector3(0, 10, 0);
        Seconds(0.04f);
        second.transform.position = inside;
        Seconds(0.04f);
        return second.GetComponent<WhomperHealth>();
    }

    [Fact]
    public void BombAndBlastHitEachEnemyOnce()
    {
        GameObject p1 = Ready("Ninja", 2.5f);
        p1.GetComponent<SkillChargeController>().skillCharge = 25;
        Tap(KeyCode.E);
        // Both bodies must lose exactly one 30-point explosion.
        WhomperHealth second = InAndOut("Explosion(Clone)");
        Seconds(1f);
        Assert.Equal(470f, Boss.HP);
        Assert.Equal(470f, second.HP);

        // Ready reloads the stage, so Boss now reads the new scene's body; both bodies must lose
        // exactly one 40-point blast.
        p1 = Ready("Shieldman", 1f);
        p1.GetComponent<SkillChargeController>().skillCharge = 40;
        Tap(KeyCode.R);
        second = InAndOut("Shield Blast(Clone)");
        Seconds(1f);
        Assert.Equal(460f, Boss.HP);
        Assert.Equal(460f, second.HP);
    }
}
