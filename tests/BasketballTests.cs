using System.Linq;
using CalneNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class BasketballTests
{
    /// Waits for the cannon to hold an animal, then holds a finger at (dx, dy) world units from the barrel's pivot
    /// until the barrel has turned, and lets go.
    static void Shoot(float dx, float dy)
    {
        var cannon = Object.FindObjectOfType<BasketballCannon>();
        for (int i = 0; i < 600 && cannon.animal == null; i++) Engine.Frame();
        Assert.NotNull(cannon.animal);
        Pointer.Press(Camera.main.WorldToScreenPoint(cannon.pivot.position + new Vector3(dx, dy, 0f)));
        Engine.RunSeconds(0.6f);
        Pointer.Release();
        Engine.RunFrames(2);
    }

    [Fact]
    public void A_basket_pays_coins_and_missing_every_animal_offers_the_continue_then_back_leads_to_the_room()
    {
        // From the room: an adult puppy unlocks Basketball in the games list.
        Play.Launch();
        Play.OpenGame("puppy", "GameBasketball");
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        var game = BasketballGameController.instance;
        Assert.Equal(0, SavedData.GetInt("Coins"));

        // Finger one unit right of and two above the barrel: into the middle basket.
        Shoot(1f, 2f);
        Play.Do("wait 3");
        Assert.Equal(1, game.baskets);
        Assert.Equal(1, SavedData.GetInt("Coins"));
        Assert.Equal("1", game.coinsBar.text.text);

        // Straight up misses; after the third animal has missed, none is left.
        for (int i = 0; i < 3; i++) Shoot(0f, 2f);
        for (int i = 0; i < 1000 && !game.watchAdPopUp.gameObject.activeSelf; i++) Engine.Frame();
        Assert.True(game.watchAdPopUp.gameObject.activeSelf);
        Assert.Equal(1, game.baskets);

        Play.Do("wait 1", "tap NoThanks", "wait 1");
        Assert.True(game.losePopUp.gameObject.activeSelf);
        Play.Do("tap LoseHome", "wait 1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(Engine.errors);
    }
}
