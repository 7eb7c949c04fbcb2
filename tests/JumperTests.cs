using System;
using CalneNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class JumperTests
{
    /// A player with an adult cat (it unlocks the Jumper) and a saved gift list, as the adult's coin gift leaves it,
    /// goes from the room's games list into the Jumper.
    static JumperControllerV2 Enter(int jumperPlatforms = 0)
    {
        Play.Launch();
        SavedData.SetJSON("GiftList", "{\"list\":[]}");
        SavedData.SetInt("JumperPlatforms", jumperPlatforms);
        Play.OpenGame("cat", "GameJumper");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        return JumperControllerV2.instance;
    }

    /// The platform a side hop (-1 left, +1 right) lands on, or null for an empty cell.
    static JumperPlatformV2 Next(JumperControllerV2 g, int side)
    {
        int x = g.animalX + side;
        if (x < 0 || x >= g.gridWidth) return null;
        var t = g.gridPlatforms[((g.animalY + 1) % g.gridHeight + g.gridHeight) % g.gridHeight][x];
        return t == null ? null : t.GetComponent<JumperPlatformV2>();
    }

    /// Taps the side whose next platform passes `want` and waits for the landing; false when neither side does.
    static bool Hop(JumperControllerV2 g, Func<JumperPlatformV2, bool> want)
    {
        Assert.Equal(JumperState.GAMEPLAY, g.jumperState);
        foreach (int side in new[] { -1, 1 })
        {
            var p = Next(g, side);
            if ((p == null && want(null)) || (p != null && want(p)))
            {
                Play.Do(side < 0 ? "tap BtnLeft" : "tap BtnRight", "wait 0.6");
                return true;
            }
        }
        return false;
    }

    static bool OnPath(JumperPlatformV2 p) => p != null && p.isCorrectPath && !p.isCollapsing;

    [Fact]
    public void Hopping_up_the_path_collects_coins_and_the_checkpoint_gift_then_home_returns_to_the_room()
    {
        var g = Enter();
        Assert.NotNull(GameObject.Find("TapToStart"));
        int coins = 0;
        while (g.jumperState == JumperState.GAMEPLAY)
        {
            if (Next(g, -1)?.coin != null && OnPath(Next(g, -1)) || Next(g, 1)?.coin != null && OnPath(Next(g, 1))) coins++;
            Assert.True(Hop(g, OnPath));
        }
        Play.Do("wait 1.5");
        Assert.Null(GameObject.Find("TapToStart"));
        Assert.True(g.winPopUp.gameObject.activeSelf);
        Assert.Equal(20, int.Parse(g.textScore.text));
        Assert.Equal(1, SavedData.GetInt("MinigameLevel"));
        Assert.Equal(20, SavedData.GetInt("JumperHighscoreV2"));
        Assert.True(coins > 0, "coins " + coins);
        Assert.Equal(coins, g.coinsCollected);
        Assert.Equal(coins, SavedData.GetInt("Coins"));
        Assert.Equal(1, SavedData.GetInt("JumperPlatforms"));  // the collapsing kind comes in from the next run
        Assert.Single(JsonUtility.FromJson<GiftList>(SavedData.GetJSON("GiftList", null)).list);
        Play.Do("tap BtnWinHome", "wait 2");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(Engine.errors);
    }

    /// Climbs the path until one side of the next row is empty, and hops there.
    static void FallOff(JumperControllerV2 g)
    {
        while (!Hop(g, p => p == null)) Assert.True(Hop(g, OnPath));
        Play.Do("wait 1.5");
        Assert.True(g.watchAdPopUp.gameObject.activeSelf);
    }

    // Falling offers the continue; the video puts the animal back on the path, with its score; refusing shows
    // the score and the best, which only a higher score raises.
    [Fact]
    public void A_fall_offers_the_video_continue_and_refusing_it_ends_the_run_keeping_the_best_score()
    {
        var g = Enter();
        for (int i = 0; i < 8; i++) Assert.True(Hop(g, OnPath));
        FallOff(g);
        int score = g.gridTotalIndex - 7;
        Play.Do("tap BtnContinueAd", "wait 1.5");
        Assert.False(g.watchAdPopUp.gameObject.activeSelf);
        Assert.Equal(JumperState.GAMEPLAY, g.jumperState);
        Assert.True(g.currentPlatform.isCorrectPath);
        Assert.Equal(g.currentPlatform.transform.position, g.animal.position);
        Assert.Equal(score, g.gridTotalIndex - 7);

        FallOff(g);
        int best = g.gridTotalIndex - 7;
        Play.Do("tap BtnContinueClose", "wait 1");
        Assert.True(g.losePopUp.gameObject.activeSelf);
        Assert.Equal(best.ToString(), GameObject.Find("LosePopupScore").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Best: " + best, GameObject.Find("LosePopupBest").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(best, SavedData.GetInt("JumperHighscoreV2"));

        Play.Do("tap BtnLoseRetry", "wait 2");
        g = JumperControllerV2.instance;
        Assert.True(Hop(g, OnPath));
        FallOff(g);
        Assert.True(g.gridTotalIndex - 7 < best);
        Play.Do("tap BtnContinueClose", "wait 1");
        Assert.Equal("Best: " + best, GameObject.Find("LosePopupBest").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(best, SavedData.GetInt("JumperHighscoreV2"));
        Assert.Empty(Engine.errors);
    }

    // Once every kind is in (SD "JumperPlatforms" 3), a fake platform, a collapsing one and an obstacle each end
    // the run with the continue offer; back leaves for the room.
    [Fact]
    public void A_fake_or_collapsing_platform_or_an_obstacle_ends_the_run_and_back_leaves()
    {
        var g = Enter(jumperPlatforms: 3);
        while (!Hop(g, p => p != null && p.isFake)) Assert.True(Hop(g, OnPath));
        Play.Do("wait 1.5");
        Assert.True(g.watchAdPopUp.gameObject.activeSelf);
        Play.Do("tap BtnContinueAd", "wait 1.5");
        Assert.Equal(JumperState.GAMEPLAY, g.jumperState);

        while (!Hop(g, p => p != null && p.isCollapsing && !p.isFake)) Assert.True(Hop(g, OnPath));
        Assert.True(g.currentPlatform.isCollapsing);
        Play.Do("wait 1");
        Assert.Equal(JumperState.GAMEPLAY, g.jumperState);
        Play.Do("wait 2");
        Assert.True(g.watchAdPopUp.gameObject.activeSelf);
        Play.Do("tap BtnContinueAd", "wait 1.5");
        Assert.Equal(JumperState.GAMEPLAY, g.jumperState);

        // An obstacle that meets the animal.
        UnityEngine.Object.Instantiate(g.obstaclePrefabs[0], g.animal.position + Vector3.up, Quaternion.identity);
        Play.Do("wait 1.5");
        Assert.True(g.watchAdPopUp.gameObject.activeSelf);

        // Back in play, the back button leaves for the room.
        Play.Do("tap BtnContinueAd", "wait 1.5", "tap BtnBack", "wait 2");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(Engine.errors);
    }
}
