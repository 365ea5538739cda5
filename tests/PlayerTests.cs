/*
 * Checks player health, the HUD and the camera in the Nexus. Damage is sent with SendMessage, and
 * results are read from PlayerHealth, animator flags, HUD images and the camera's position and
 * size. One test starts with chosen characters, so the portraits and ult icons can be matched to
 * each player.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Match
{
    static Animator Anim(GameObject go) { return go.GetComponent<Animator>(); }

    [Fact]
    public void DamageHitFlagDeathLifeLossAndRespawn()
    {
        Start(Scenes.Nexus);
        GameObject p1 = Player(1);
        PlayerHealth health = p1.GetComponent<PlayerHealth>();
        // 20 damage from 100 leaves 80 HP. The hit flag must stay set at 0.2 seconds and be
        // cleared by 0.3.
        p1.SendMessage("Damaged", 20f);
        Assert.Equal(80f, health.HP);
        Assert.True(Anim(p1).GetBool("hit"));
        Seconds(0.2f);
        Assert.True(Anim(p1).GetBool("hit"));
        Seconds(0.1f);
        Assert.False(Anim(p1).GetBool("hit"));
        // While Invulnerable is set, the same 20 damage is ignored; the flag is cleared afterwards
        // so that the fatal hit lands.
        health.Invulnerable = true;
        p1.SendMessage("Damaged", 20f);
        Assert.Equal(80f, health.HP);
        health.Invulnerable = false;

        // 100 damage on 80 HP kills the player. Life 3 then stays at alpha 255 and Life 4 drops to
        // 125.
        p1.SendMessage("Damaged", 100f);
        EngineHost.Step();
        Assert.False(health.IsAlive);
        Assert.Equal(255, ((Color32)GameObject.Find("Life 3").GetComponent<Image>().color).a);
        Assert.Equal(125, ((Color32)GameObject.Find("Life 4").GetComponent<Image>().color).a);
        float x = p1.transform.position.x;
        // A dead player must not move, and revival must come 4.4 to 4.6 seconds later with full HP
        // at the Respawn object's position.
        Hold(KeyCode.D, 0.5f);
        Assert.Equal(x, p1.transform.position.x);
        Assert.InRange(Until(() => health.IsAlive, 6f), 4.4f, 4.6f);
        Assert.Equal(100f, health.HP);
        Assert.Equal(GameObject.FindGameObjectWithTag("Respawn").transform.position, p1.transform.position);
    }

    [Fact]
    public void HudBarsEaseToTheRightPlayersRatiosAndTheFullUltPulses()
    {
        // Shieldman for player 1 and Ninja for player 2 must give Portrait 2 and Portrait 0, and
        // player 2 must get Ult Icon 0.
        Start(Scenes.Nexus, "Shieldman", "Ninja");
        Assert.Equal("Portrait 2", GameObject.Find("P1 Portrait").GetComponent<Image>().sprite.name);
        Assert.Equal("Portrait 0", GameObject.Find("P2 Portrait").GetComponent<Image>().sprite.name);
        Assert.Equal("Ult Icon 0", GameObject.Find("P2 Ult").GetComponent<Image>().sprite.name);
        Image p1Health = GameObject.Find("P1 Health").GetComponent<Image>(), p2Health = GameObject.Find("P2 Health").GetComponent<Image>();
        Seconds(1f);
        Assert.Equal(1f, p1Health.fillAmount, 2);
        // One frame after 50 damage the bar is still above 0.9, so it eases down rather than
        // jumping. After 1.5 seconds it reaches 0.5, and player 1's bar stays full.
        Player(2).SendMessage("Damaged", 50f);
        EngineHost.Step();
        Assert.True(p2Health.fillAmount > 0.9f);
        Seconds(1.5f);
        Assert.Equal(0.5f, p2Health.fillAmount, 2);
        Assert.Equal(1f, p1Health.fillAmount, 2);

        Image p1Ult = GameObject.Find("P1 Ult").GetComponent<Image>();
        Assert.False(p1Ult.GetComponent<PulseFX>().enabled);
        // F2 and F1 are tapped before the test checks that the stamina and ult bars are full and
        // that both ult icons pulse.
        Tap(KeyCode.F2);
        Tap(KeyCode.F1);
        Seconds(1.5f);
        Assert.Equal(1f, GameObject.Find("P1 Stamina").GetComponent<Image>().fillAmount, 2);
        Assert.Equal(1f, GameObject.Find("P2 Stamina").GetComponent<Image>().fillAmount, 2);
        Assert.Equal(1f, p1Ult.fillAmount, 2);
        Assert.True(p1Ult.GetComponent<PulseFX>().enabled);
        Assert.True(GameObject.Find("P2 Ult").GetComponent<PulseFX>().enabled);
    }

    [Fact]
    public void CameraFollowsAndZoomsBetweenPlayersMovesTheRespawnMarkerAndShakes()
    {
        Start(Scenes.Nexus);
        Camera cam = Camera.main;
        CameraFollow follow = cam.GetComponent<CameraFollow>();
        float startX = cam.transform.position.x;
        // The orthographic size starts between 7.5 and 15 and must grow past 7.6 after six seconds
        // of walking right.
        Assert.InRange(cam.orthographicSize, 7.5f, 15f);
        Hold(KeyCode.D, 6f);
        Assert.True(cam.transform.position.x > startX + 3, startX + " " + cam.transform.position);
        Assert.True(cam.orthographicSize > 7.6f && cam.orthographicSize <= 15f);
        Vector3 marker = GameObject.FindGameObjectWithTag("Respawn").transform.position;
        // The Respawn marker must sit two units inside the right camera bound.
        Assert.Equal(follow.rightCamBound - 2, marker.x, 3);
        Assert.True(Player(1).transform.position.x < follow.rightCamBound && Player(2).transform.position.x > follow.leftCamBound, Player(1).transform.position + " " + Player(2).transform.position + " " + follow.leftCamBound + " " + follow.rightCamBound);

        // Seeding Random with 7 makes the shake repeatable, and one frame with L held must move
        // the camera's x away from rightCamBound minus horz.
        Random.InitState(7);
        EngineHost.Press(KeyCode.L);
        EngineHost.Step();
        EngineHost.Release(KeyCode.L);
        Assert.NotEqual(follow.rightCamBound - follow.horz, cam.transform.position.x, 3);
    }
}
