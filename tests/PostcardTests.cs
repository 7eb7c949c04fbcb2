using System.IO;
using System.Linq;
using CalneNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class PostcardTests
{
    /// A player with an adult elephant (it unlocks the Postcard game) and some coins goes from the room's games list
    /// into it.
    static PostcardController Enter(int coins)
    {
        Play.Launch();
        SavedData.SetInt("Coins", coins);
        Play.OpenGame("elephant", "GamePostcard");
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
        return PostcardController.instance;
    }

    [Fact]
    public void A_hat_bought_with_coins_and_stickered_is_sent_to_the_elephant_who_wears_it_in_the_room()
    {
        var p = Enter(25);
        Play.Do("tap Hat3");
        Assert.True(p.gamePlayObj.activeSelf);
        Assert.Equal(15, SavedData.GetInt("Coins"));
        Play.Do("tap Sticker(Clone)", "wait 0.5");
        Assert.Single(p.activeStickers);
        Play.Do("tap BtnSend", "tap Pet_elephant", "wait 2");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Hatelephant.png")));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Play.Do("wait 1");
        var elephant = Object.FindObjectsOfType<AnimalBehaviour>().Single(a => a.animalData.type == AnimalTypes.elephant);
        Assert.True(elephant.hat.activeSelf);
        Assert.NotNull(elephant.hat.GetComponentInChildren<MeshRenderer>().sharedMaterial.mainTexture);
        Assert.True(elephant.receiveHatFX.activeSelf);
        Assert.Empty(Engine.errors);
    }

    // A hat costs its price once chosen; too few coins opens the watch-ad-for-coins popup, whose video pays 60
    // on a fresh day; a video-locked hat is put on after its reward video.
    [Fact]
    public void A_hat_takes_its_price_and_too_few_coins_offers_coins_for_a_video()
    {
        var p = Enter(25);
        Play.Do("tap Hat7", "wait 1");  // 50 coins
        Assert.False(p.gamePlayObj.activeSelf);
        Assert.True(p.watchAdGetCoinsPopup.gameObject.activeSelf);
        Assert.Equal(25, SavedData.GetInt("Coins"));
        Play.Do("tap BtnWatchCoins", "wait 3", "tap BtnCloseCoins", "wait 1");
        Assert.False(p.watchAdGetCoinsPopup.gameObject.activeSelf);
        Assert.Equal(85, SavedData.GetInt("Coins"));
        Play.Do("tap Hat7");
        Assert.True(p.gamePlayObj.activeSelf);
        Assert.Equal(35, SavedData.GetInt("Coins"));

        // Back to the hats: a free hat costs nothing; each choice of a priced hat pays again.
        Play.Do("tap BtnBackToHats", "tap Hat1");
        Assert.Equal(35, SavedData.GetInt("Coins"));
        Play.Do("tap BtnBackToHats", "tap Hat3");
        Assert.Equal(25, SavedData.GetInt("Coins"));

        Play.Do("tap BtnBackToHats", "tap Hat8", "wait 3");
        Assert.True(p.gamePlayObj.activeSelf);
        Assert.Equal("Hat8", p.displayHat.sprite.name);
        Assert.Empty(Engine.errors);
    }

    /// A finger drag between two screen points (the `drag` command starts only on a named object).
    static void Drag(float x0, float y0, float x1, float y1)
    {
        Pointer.Drag(new Vector2(x0, y0), new Vector2(x1, y1));
        Play.Do("wait 0.3");
    }

    static int Stamps() => GameObject.Find("StampHolder").transform.childCount;

    // A tap on a sticker stamps it mid-hat, an upward drag stamps it under the finger, a sideways drag only
    // scrolls the list; a stamp dropped off the hat goes; a locked sticker gives none until its reward video unlocks
    // it; back to the hats clears the stamps.
    [Fact]
    public void Stickers_stamp_on_the_hat_and_a_stamp_dropped_off_it_is_removed()
    {
        var p = Enter(0);
        Play.Do("tap Hat1", "tap 260 130", "wait 0.2");
        Assert.Equal(1, Stamps());
        Drag(480, 130, 700, 540);  // sticker 1, mostly upward onto the hat
        Assert.Equal(2, Stamps());
        Play.Do("drag Stamp(Clone) 100 540", "wait 0.2");
        Assert.Equal(1, Stamps());
        Play.Do("drag Stamp(Clone) 100 900", "wait 0.2");
        Assert.Equal(0, Stamps());
        Assert.Empty(p.activeStickers);

        float before = p.scrollRect.content.anchoredPosition.x;
        Drag(1500, 130, 300, 130);
        Assert.Equal(0, Stamps());
        Assert.True(p.scrollRect.content.anchoredPosition.x < before - 500);
        Play.Do("tap " + (int)p.stickerButtons[7].transform.position.x + " 130", "wait 0.2");
        Assert.Equal(1, Stamps());
        var locked = p.stickerButtons[11];
        Assert.True(locked.adLock.activeSelf);
        Play.Do("tap " + (int)locked.transform.position.x + " 130", "wait 3");
        Assert.Equal(1, Stamps());
        Assert.False(locked.adLock.activeSelf);
        Play.Do("tap " + (int)locked.transform.position.x + " 130", "wait 0.2");
        Assert.Equal(2, Stamps());

        Play.Do("tap BtnBackToHats", "wait 0.2");
        Assert.Equal(0, Stamps());
        Assert.Empty(Engine.errors);
    }
}
