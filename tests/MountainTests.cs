using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using Pointer = UnityEngine.StandIn.Pointer;

public class MountainTests
{
    /// The hills are random: the timings below were read from the hills this seed lays.
    const int Seed = 12345;

    [Fact]
    public void The_runner_runs_and_a_held_dive_into_flat_ground_ends_the_run_then_a_tap_loads_the_splash()
    {
        Play.Launch();
        Random.InitState(Seed);
        Play.Do("scene Mountain", "wait 10");
        var runner = Object.FindObjectOfType<PlayerController>();
        Assert.True(int.Parse(MountainGenerator.instance.textScore.text) > 50);

        // Off the crest at 22.8 s, a held press dives (far faster than falling) into flat ground at over 20 a second.
        Play.Do("wait 12.8");
        float vy = runner.body.velocity.y;
        Pointer.Press(new Vector2(960f, 540f));
        Engine.RunSeconds(0.1f);
        Assert.True(runner.body.velocity.y < vy - 8f);
        Engine.RunSeconds(0.1f);
        Pointer.Release();
        Play.Do("frames 1");
        Assert.Empty(Engine.errors);
        Play.Do("tap 960 540", "frames 1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Play.Do("frames 2"); // the splash's analytics object keeps the first one alone
        Assert.Single(Object.FindObjectsOfType<AnalyticsWrapper>());
    }

    [Fact]
    public void Slow_head_on_landings_do_not_end_the_run_and_new_slopes_move_the_world_back_keeping_the_score()
    {
        Play.Launch();
        Random.InitState(Seed);
        Play.Do("scene Mountain", "wait 3");
        var runner = Object.FindObjectOfType<PlayerController>();
        var mountain = MountainGenerator.instance;
        // Held on the ground, each landing jumps again; the hops land nearly head-on, but slower than 20.
        float top = 0f;
        Pointer.Press(new Vector2(960f, 540f));
        for (int i = 0; i < 120; i++) { Engine.Frame(); top = Mathf.Max(top, runner.body.velocity.y); }
        Pointer.Release();
        Assert.True(top > 10f);
        Play.Do("frames 1", "tap 960 540", "frames 1");
        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);

        // Within three chunk lengths of the end a chunk is laid again ahead and everything moves back by its length.
        float x = 0f;
        int text = 0;
        for (int i = 0; i < 2500 && mountain.score == 0; i++)
        {
            x = runner.transform.position.x;
            text = int.Parse(mountain.textScore.text);
            Engine.Frame();
        }
        Assert.Equal(204, mountain.score);
        Assert.InRange(x - runner.transform.position.x, 204.8f - 1f, 204.8f);
        Assert.InRange(int.Parse(mountain.textScore.text) - text, 0, 1);
        Assert.Equal(5, Object.FindObjectsOfType<EdgeCollider2D>().Length);
        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);
    }
}
