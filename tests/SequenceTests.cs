/*
 * Plays the Sequence mini-game from launch. Each test opens the scene, taps the start point, then
 * uses AwaitInput to wait until the animals finish showing a sequence. It then reads game.sequence
 * and taps the matching buttons. The tests check how a saved SequenceLevel picks the starting
 * level, what a win saves, that a wrong tap ends the game, and when a fourth animal and its button
 * join.
 */
using System.Linq;
using CalneNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class SequenceTests
{
    /// Waits until the animals have shown their sequence and the game waits for the player's taps.
    static SequenceController AwaitInput()
    {
        var game = SequenceController.instance;
        // Polls one frame at a time, capped at 1500 frames, so a game that never reaches
        // WaitingForInput fails the assertion below instead of hanging.
        for (int i = 0; i < 1500 && game.state != SequenceState.WaitingForInput; i++) Engine.Frame();
        Assert.Equal(SequenceState.WaitingForInput, game.state);
        return game;
    }

    /// Taps the buttons under the animals in the order they jumped.
    static void Repeat(int[] sequence)
    {
        // Buttons are named by animal index, so a sequence of 2,0 taps Button2 and then Button0.
        foreach (int index in sequence) Play.Do("tap Button" + index);
    }

    [Fact]
    public void Repeating_the_animals_sequence_wins_the_level_and_a_wrong_tap_ends_the_game()
    {
        Play.Launch();
        Play.Do("scene Sequence", "wait 1", "tap 960 300");
        var game = AwaitInput();
        Assert.Equal(2, game.sequence.Length);
        Repeat(game.sequence);
        Play.Do("wait 1");
        Assert.Equal(1, game.score);
        Assert.Equal(1, game.levelIndex);
        Assert.Equal(1, SavedData.GetInt("SequenceLevel"));
        // One won level pays 5 coins, which are both saved and shown on the coins bar.
        Assert.Equal(5, SavedData.GetInt("Coins"));
        Assert.Equal("5", game.coinsBar.text.text);

        // The next sequence is shown; a button other than its first ends the game.
        AwaitInput();
        // (first + 1) % 3 picks another of the three buttons, e.g. a first index of 2 taps
        // Button0; the correct tap that follows must not undo the game over.
        Play.Do("tap Button" + (game.sequence[0] + 1) % 3, "tap Button" + game.sequence[0], "wait 1");
        Assert.Equal(SequenceState.GameOver, game.state);
        var popup = Object.FindObjectOfType<SequenceGameOver>();
        Assert.Equal("1", popup.textScore.text);
        Assert.Equal(1, SavedData.GetInt("SequenceHighscore"));
        Assert.False(popup.giftGO.activeSelf);

        Play.Do("tap Home", "wait 1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_saved_level_of_9_starts_at_the_third_level_and_reaching_the_gift_level_ends_the_game_with_the_gift()
    {
        Play.Launch();
        SavedData.SetInt("SequenceLevel", 9);
        SavedData.SetString("ToyGiftName", "Ball");
        SavedData.SetJSON("GiftList", "{\"list\":[]}");
        Play.Do("scene Sequence", "wait 1", "tap 960 300");
        var game = AwaitInput();
        Assert.Equal(2, game.levelIndex);
        Assert.Equal(3, game.sequence.Length);
        Repeat(game.sequence);
        Play.Do("wait 1");

        // Level 3 is the first of the gift levels: the gift is listed, the next gift level counts, the game ends.
        Assert.Equal(SequenceState.GameOver, game.state);
        // After the gift level SequenceLevel holds 3 rather than 10, and ToyGiftIndex and
        // MinigameLevel each move to 1.
        Assert.Equal(3, SavedData.GetInt("SequenceLevel"));
        var gift = JsonUtility.FromJson<GiftList>(SavedData.GetJSON("GiftList")).list.Single();
        Assert.Equal("Ball", gift.giftName);
        Assert.Equal(1, SavedData.GetInt("ToyGiftIndex"));
        Assert.Equal(1, SavedData.GetInt("MinigameLevel"));
        var popup = Object.FindObjectOfType<SequenceGameOver>();
        Assert.True(popup.giftGO.activeSelf);
        Assert.Equal("3", popup.textScore.text);
        Assert.Equal(3, SavedData.GetInt("SequenceHighscore"));
    }

    [Fact]
    public void At_the_ninth_level_a_fourth_animal_drops_in_and_joins_the_sequences()
    {
        Play.Launch();
        // A saved 17 starts at levelIndex 5; three wins with only Button0 to Button2 present lead
        // to the NewAnimal state.
        SavedData.SetInt("SequenceLevel", 17);
        SavedData.SetInt("MinigameLevel", 2);
        Play.Do("scene Sequence", "wait 1", "tap 960 300");
        var game = AwaitInput();
        Assert.Equal(5, game.levelIndex);
        for (int level = 5; level < 8; level++)
        {
            Assert.False(GameObject.Find("Button3"));
            Repeat(AwaitInput().sequence);
        }
        Assert.Equal(SequenceState.NewAnimal, game.state);
        Play.Do("wait 2");
        // After the drop the outer animals sit at x of minus and plus 1.333 and the new one has
        // landed at y 0; sequences then run to six jumps over indices 0 to 3.
        Assert.Equal(-1.333f, game.animals[1].position.x, 3);
        Assert.Equal(1.333f, game.animals[2].position.x, 3);
        Assert.Equal(0f, game.animals[3].position.y);
        AwaitInput();
        Assert.True(GameObject.Find("Button3"));
        Assert.Equal(6, game.sequence.Length);
        Assert.All(game.sequence, i => Assert.InRange(i, 0, 3));
    }
}
