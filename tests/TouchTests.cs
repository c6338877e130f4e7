/*
 * Feeds single touches through StandIn.SetTouches and checks the screen halves. In a run, the left
 * half steers the ship's velocity and the right half sets its rotation. In the dock, the left half
 * moves the dock ship's position.
 */
using UnityEngine;
using Xunit;

public class TouchTests
{
    [Fact]
    public void TheLeftStickMovesTheShipInARunAndTheDockShipInTheDockAndTheRightStickAims()
    {
        RunTests.Start(MODE.Main);
        World.Until(MainFlow.State.Gaming);
        var body = PlayerControler.I.GetComponent<Rigidbody2D>();

        // A rightward left-stick drag gives positive x and zero y velocity, and a rightward
        // right-stick drag turns the ship to 270 degrees. Lifting or cancelling the finger stops
        // the ship.
        Drag(0, Left, Left + new Vector2(100, 0));
        Assert.True(body.velocity.x > 0f);
        Assert.Equal(0f, body.velocity.y);
        Drag(1, Right, Right + new Vector2(100, 0));
        Assert.Equal(270f, PlayerControler.I.GetPlayerRotaTransf.eulerAngles.z, 1);
        Lift(0, Left + new Vector2(100, 0));
        Assert.Equal(Vector2.zero, body.velocity);
        Drag(2, Left, Left + new Vector2(100, 0));
        Touch(2, Left + new Vector2(100, 0), TouchPhase.Canceled);
        Assert.Equal(Vector2.zero, body.velocity);
        Drag(3, Left, Left + new Vector2(0, 100));
        Assert.True(body.velocity.y > 0f);
        Lift(3, Left + new Vector2(0, 100));
        Assert.Equal("", World.Errors());

        // In the dock an upward drag moves the ship up without sideways motion, and the ship holds
        // that height to three decimals for five frames after the finger lifts.
        World.StartInDock();
        var dockShip = PlayerControlerDock.I.GetPlayerTransf;
        Drag(0, Left, Left + new Vector2(0, 100));
        float y = dockShip.position.y;
        Assert.True(y > 0f);
        Assert.Equal(0f, dockShip.position.x);
        Lift(0, Left + new Vector2(0, 100));
        World.Frames(5);
        Assert.Equal(y, dockShip.position.y, 3);
        Assert.Equal("", World.Errors());
    }

    /// <summary>
    /// Stick centres: a quarter and three quarters of the screen width, 300 pixels up.
    /// </summary>
    static Vector2 Left => new Vector2(Screen.width * 0.25f, 300);
    static Vector2 Right => new Vector2(Screen.width * 0.75f, 300);

    /// <summary>A finger lands, moves, and stays down; two frames each.</summary>
    static void Drag(int finger, Vector2 from, Vector2 to)
    {
        Touch(finger, from, TouchPhase.Began);
        Touch(finger, to, TouchPhase.Moved);
    }

    static void Lift(int finger, Vector2 at) => Touch(finger, at, TouchPhase.Ended);

    static void Touch(int finger, Vector2 at, TouchPhase phase)
    {
        // Each call sets this one touch and then runs two frames.
        StandIn.SetTouches(new Touch { fingerId = finger, position = at, phase = phase });
        World.Frames(2);
    }
}
