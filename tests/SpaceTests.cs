using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SpaceTests
{
    [Fact]
    public void The_joystick_moves_the_ship_which_fires_by_itself_and_its_shots_kill_enemies()
    {
        Play.Launch();
        Play.Do("scene Space", "wait 1");
        var ship = GameObject.Find("Ship").transform;
        Assert.Equal(-8f, ship.position.x);
        Assert.Equal(0f, ship.position.y);

        // Joystick pushed up: the ship climbs while the finger stays on it, and stops when it lifts.
        Play.Do("drag Joystick 260 640");
        Assert.True(ship.position.y > 1f);
        Assert.Equal(-8f, ship.position.x);
        float y = ship.position.y;

        // One shot every half second, one enemy a second; after 12 s some enemies have met a shot.
        Play.Do("wait 12");
        Assert.Equal(y, ship.position.y);
        Assert.InRange(Object.FindObjectsOfType<SpaceProjectile>().Length, 26, 27);
        Assert.True(Object.FindObjectsOfType<SpaceEnemy>().Length < 13);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_knob_stays_within_its_circle_the_ship_within_the_field_and_a_press_off_the_stick_steers_nothing()
    {
        Play.Launch();
        Play.Do("scene Space", "wait 1");
        var ship = GameObject.Find("Ship").transform;

        // A press on the ship dragged onto the stick steers nothing.
        Play.Do("drag Ship Joystick");
        Assert.Equal(new Vector3(-8f, 0f, 0f), ship.position);

        // Pulled 400 px up in 10 steps: the knob follows to 128 px and stops there, and the ship moves 10 a second
        // times the knob's share of 128: (40 + 80 + 120 + 7 * 128) / 128 * 0.2 s.
        Play.Do("drag Joystick 260 640");
        Assert.Equal(1.775f, ship.position.y, 3);
        Assert.Equal(Vector3.zero, GameObject.Find("Knob").transform.localPosition);

        // Far up and left: the ship stops at x -10 and y 7.
        for (int i = 0; i < 6; i++) Play.Do("drag Joystick 0 1000");
        Assert.Equal(new Vector3(-10f, 7f, 0f), ship.position);
    }
}
