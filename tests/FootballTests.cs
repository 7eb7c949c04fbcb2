/*
 * Drives the football mini-game through scripted taps and waits, then checks
 * FootballController.instance, the ball and SavedData. Each test calls Play.Launch, sets any saved
 * values, then enters the scene either from the room's games list or by the scene command. Saved
 * values must be set after the launch and before entering. The tests cover a win and its shirt
 * reward in the room, the level chosen from the win count, a loss with the video continue, and a
 * loss followed by a retry.
 */
using CalneNor;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class FootballTests
{
    /// Football from the room's games list, which an adult cow unlocks.
    static FootballController FromTheRoom()
    {
        Play.OpenGame("cow", "GameFootball");
        // Build index 6 is the scene this games-list entry must open, and it is checked before
        // FootballController.instance is read.
        Assert.Equal(6, SceneManager.GetActiveScene().buildIndex);
        return FootballController.instance;
    }

    /// Football by the start's `scene` command, with an adult cow to lend the players its skin.
    static FootballController Direct()
    {
        SavedData.SetInt("cow", 3);
        // The one-second wait lets the scene load before the controller's instance is read.
        Play.Do("scene Football", "wait 1");
        return FootballController.instance;
    }

    [Fact]
    public void A_pass_and_a_shot_into_the_goal_win_the_shirt_which_the_room_then_shows_with_a_reward()
    {
        Play.Launch();
        var game = FromTheRoom();
        Assert.Equal("Level 1", game.levelText.text);
        // With no wins the first level shows, and Player2 wears the cow's skin, which is checked
        // through the Spine skeleton's skin name.
        Assert.Equal("cow", GameObject.Find("Player2").GetComponent<SkeletonAnimation>().Skeleton.Skin.ToString());

        Play.Do("tap Player2", "wait 2");
        Assert.Equal("Player2", game.activePlayer.name);
        // Positions are compared as Vector2, so only x and y must match: the ball sits on the
        // player it was passed to.
        Assert.Equal((Vector2)game.activePlayer.transform.position, (Vector2)Ball.instance.transform.position);
        Play.Do("tap Goal", "wait 3");
        Assert.Equal(FootballGameState.Won, game.gameState);
        // A win takes FootballWins from 0 to 1 and sets ScrollToFootballTrophy, a flag the room
        // clears once it has scrolled to the trophy.
        Assert.Equal(1, SavedData.GetInt("FootballWins"));
        Assert.Equal(1, SavedData.GetInt("ScrollToFootballTrophy"));
        Assert.True(game.winPopUp.gameObject.activeSelf);
        Assert.Equal("1", game.trophies.shirtNumber.text);

        // The next shirt is chosen; back in the room the trophy wears it and pays its coins.
        Play.Do("tap ShirtNext", "tap ShirtSelect", "wait 3");
        // Stepping once past shirt 1 selects shirt 2, which is saved as ActiveFootballReward
        // before the room loads.
        Assert.Equal(2, SavedData.GetInt("ActiveFootballReward"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        var trophy = World.instance.footballTrophies;
        Assert.Equal("Shirt2", trophy.shirtSprite.sprite.name);
        Assert.Equal("1", trophy.shirtNumber.text);
        // The camera's x equals the trophy's x, so the room scrolled to the trophy on arrival.
        Assert.Equal(trophy.transform.position.x, World.instance.gameCamera.transform.position.x);
        Assert.Equal(0, SavedData.GetInt("ScrollToFootballTrophy"));
        Assert.Equal(5, SavedData.GetInt("GlobalCoinId"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_level_follows_the_wins_and_after_the_last_one_a_random_other_than_the_last_played()
    {
        Play.Launch();
        SavedData.SetInt("FootballWins", 4);
        // Four wins give Level 5, and LastFootballRandomLevel then holds 4, the zero-based index
        // of the level shown.
        Assert.Equal("Level 5", Direct().levelText.text);
        Assert.Equal(4, SavedData.GetInt("LastFootballRandomLevel"));

        Play.Launch();
        SavedData.SetInt("FootballWins", 15);
        SavedData.SetInt("LastFootballRandomLevel", 14);
        var text = Direct().levelText.text;
        // At 15 wins the level is a random pick. It must differ from index 14, the one saved as
        // last, and the pick is saved back, so the text equals the saved index plus one.
        Assert.NotEqual("Level 15", text);
        Assert.Equal(text, "Level " + (SavedData.GetInt("LastFootballRandomLevel") + 1));

        // With no adult to lend a skin, the players keep their own.
        Play.Launch();
        // Entering with no cow saved must still load without errors.
        Play.Do("scene Football", "wait 1");
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_ball_into_a_barrier_loses_and_the_video_continues_from_the_teammate_where_a_pass_tapped_in_flight_waits()
    {
        Play.Launch();
        var game = Direct();
        // Player3 is behind the barrier.
        Play.Do("tap Player3", "wait 2");
        // Passing to Player3 sends the ball into the barrier, which loses the level and offers the
        // video.
        Assert.Equal(FootballGameState.Lost, game.gameState);
        Assert.True(game.watchAdToContinuePopUp.gameObject.activeSelf);

        Play.Do("tap WatchAd", "wait 2");
        Assert.False(game.watchAdToContinuePopUp.gameObject.activeSelf);
        Assert.Equal(FootballGameState.Playing, game.gameState);
        // After the video, play resumes with the ball at Player3, the teammate it was last passed
        // to.
        Assert.Equal((Vector2)GameObject.Find("Player3").transform.position, (Vector2)Ball.instance.transform.position);

        // The goal tapped while the ball flies to Player2 is shot as soon as Player2 has it.
        Play.Do("tap Player2", "tap Goal", "wait 4");
        // The goal tap queued during the pass to Player2 is shot once the ball arrives, and that
        // wins.
        Assert.Equal(FootballGameState.Won, game.gameState);
        Assert.Equal(1, SavedData.GetInt("FootballWins"));
    }

    [Fact]
    public void The_runner_a_pass_sends_takes_the_ball_and_after_no_thanks_retry_sets_the_level_up_again()
    {
        Play.Launch();
        SavedData.SetInt("FootballWins", 4);
        var game = Direct();
        // Player2 calls a runner from the right, which meets the ball there.
        Play.Do("tap Player2", "wait 8");
        // At level 5 the runner called by the pass takes the ball within eight seconds, which
        // loses the level.
        Assert.Equal(FootballGameState.Lost, game.gameState);
        Assert.True(Ball.instance.taken);
        Play.Do("tap NoThanks", "wait 1");
        Assert.True(game.losePopUp.gameObject.activeSelf);

        // Retry rebuilds the level. Player1 holds a free ball again and the win count stays at 4,
        // so the same level is set up.
        Play.Do("tap Retry", "wait 1");
        Assert.Equal(FootballGameState.Playing, game.gameState);
        Assert.Equal("Player1", game.activePlayer.name);
        Assert.False(Ball.instance.taken);
        Assert.Equal(4, SavedData.GetInt("FootballWins"));
        Assert.Empty(Engine.errors);
    }
}
