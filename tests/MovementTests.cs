/*
 * Checks player movement in the Nexus. Each test starts the scene with Start and fetches players
 * by number with Player, then holds or taps keys for set times. It then asserts on positions,
 * facing, rigidbody velocity and the sounds played. The tests cover walking and jumping, the
 * camera bounds and the movement lock, grabbing and throwing the other player, and the jump pad
 * and teleporter.
 */
using UnityEngine;
using Xunit;

public class MovementTests : Match
{
    [Fact]
    public void KeyboardPlayerWalksFacesJumpsFromTheFloorAndLands()
    {
        Start(Scenes.Nexus);
        GameObject p1 = Player(1);
        PlayerMovement movement = p1.GetComponent<PlayerMovement>();
        float x = p1.transform.position.x;
        Hold(KeyCode.D, 0.5f);
        // Half a second of D must move the player more than two units right and face it right; a
        // short A turns it and makes its x scale negative.
        Assert.True(p1.transform.position.x > x + 2);
        Assert.True(movement.facingRight);
        Hold(KeyCode.A, 0.1f);
        Assert.False(movement.facingRight);
        Assert.True(p1.transform.localScale.x < 0);

        // A height of 1, to two decimals, is the floor level both before the jump and after
        // landing.
        Assert.Equal(1f, p1.transform.position.y, 2);
        Tap(KeyCode.W);
        Seconds(0.2f);
        float rising = p1.transform.position.y;
        Assert.True(rising > 2);
        Tap(KeyCode.W);
        Seconds(0.1f);
        Assert.True(p1.GetComponent<Rigidbody2D>().velocity.y < 12, "a second jump in the air adds no force");
        Seconds(2f);
        Assert.Equal(1f, p1.transform.position.y, 2);
        Assert.Contains(p1.GetComponent<AudioSource>().played, clip => clip.name == "Ninja Sound 4");
    }

    [Fact]
    public void PlayerCannotLeaveTheCameraBoundsOrMoveWhileLocked()
    {
        Start(Scenes.Nexus);
        GameObject p1 = Player(1);
        CameraFollow cam = Camera.main.GetComponent<CameraFollow>();
        Hold(KeyCode.D, 15f);
        // Fifteen seconds of D must end within 0.11 past the right camera bound and less than one
        // unit short of it.
        Assert.True(p1.transform.position.x <= cam.rightCamBound + 0.11f);
        Assert.True(p1.transform.position.x > cam.rightCamBound - 1);

        // After LockMovement, A held for half a second must leave x unchanged to three decimals.
        p1.GetComponent<PlayerMovement>().LockMovement();
        float x = p1.transform.position.x;
        Hold(KeyCode.A, 0.5f);
        Assert.Equal(x, p1.transform.position.x, 3);
    }

    [Fact]
    public void GrabKeyCarriesTheOtherPlayerToTheHoldPointAndThrowsItToRest()
    {
        Start(Scenes.Nexus);
        GameObject p1 = Player(1), p2 = Player(2);
        Transform holdPoint = p1.transform.Find("Hold Point");
        // One frame after the press, player 2 must sit exactly on player 1's Hold Point, and it
        // must still be there after the release and a walk.
        EngineHost.Press(Scenes.GrabKey);
        EngineHost.Step();
        Assert.Equal(holdPoint.position, p2.transform.position);
        EngineHost.Release(Scenes.GrabKey);
        Seconds(0.1f);
        Hold(KeyCode.D, 0.3f);
        Assert.Equal(holdPoint.position, p2.transform.position);
        // A second tap throws player 2: its velocity must point up and right, and after three
        // seconds its horizontal velocity must be zero.
        Tap(Scenes.GrabKey);
        Rigidbody2D thrown = p2.GetComponent<Rigidbody2D>();
        Assert.True(thrown.velocity.x > 0 && thrown.velocity.y > 0);
        Seconds(3f);
        Assert.Equal(0f, thrown.velocity.x);
        float x = p2.transform.position.x;
        // Player 2 must then walk on its own controls, which shows that the throw released it.
        Hold(KeyCode.LeftArrow, 0.5f);
        Assert.True(p2.transform.position.x < x - 2, "walked back from " + x + " to " + p2.transform.position.x);
    }

    [Fact]
    public void JumpPadLiftsAJumpingPlayerAndTeleporterMovesAnEnteringOne()
    {
        Start(Scenes.Nexus);
        GameObject p1 = Player(1);
        Tap(KeyCode.W);
        // The peak of a plain floor jump is the baseline, and the jump after Put to 14, 1 must
        // peak more than a unit higher.
        float plain = Highest(p1, 60);
        Seconds(2f);
        Put(p1, 14, 1);
        Seconds(0.2f);
        Tap(KeyCode.W);
        float padded = Highest(p1, 60);
        Assert.True(padded > plain + 1, padded + " vs " + plain);

        GameObject teleporter = GameObject.Find("Teleporter");
        // Player 1 is placed two units short of the teleporter and then onto it. One frame later
        // it must be past x 23 and above y 4.9.
        Put(p1, teleporter.transform.position.x - 2, 1);
        Seconds(0.2f);
        Put(p1, teleporter.transform.position.x, 1);
        EngineHost.Step();
        Assert.True(p1.transform.position.x > 23 && p1.transform.position.y > 4.9f);
    }
}
