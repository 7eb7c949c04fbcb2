// The shop, the stores, purchases and ads, played from the start. The store and bridge stand-ins answer
// unpaid; the tests that check what a purchase grants set them to paid.
using System;
using System.Collections.Generic;
using System.Linq;
using CalneNor;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Without a directory the launch starts on fresh storage; passing Play.DataDir keeps the
    /// earlier launch's data.
    /// </summary>
    static void Launch(string dataDir = null) => Play.Launch(dataDir);

    /// <summary>
    /// Matches any logged line that contains the text anywhere, so an IAP id followed by ":
    /// cancelled" is enough.
    /// </summary>
    static bool Logged(string text) => Play.Log.Any(line => line.Contains(text));

    static void EnterRoom() => Play.EnterRoom();

    /// <summary>
    /// GameObject.Find returns only active objects, so this reports whether the named object is
    /// currently shown.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;

    static int Coins => SavedData.GetInt("Coins");

    /// <summary>
    /// Animal types of every AnimalBabyBehaviour in the scene, one entry per egg, so repeated eggs
    /// of a type show up repeatedly.
    /// </summary>
    static AnimalTypes[] Eggs => UnityEngine.Object.FindObjectsOfType<AnimalBabyBehaviour>().Select(b => b.animalData.type).ToArray();

    /// <summary>
    /// Maps a product name to the id the purchase bridge logs and the key its grant is saved under.
    /// </summary>
    static string IapId(string product) => StoreTemplate.Tem(product).IapId;

    /// Runs `test` with the channel setting GAME_CHANNEL, then puts the setting back.
    static void OnChannel(string channel, Action test)
    {
        // The old value may be null, and setting null afterwards removes the variable, so one
        // test's channel does not carry over to the next.
        var old = Environment.GetEnvironmentVariable("GAME_CHANNEL");
        Environment.SetEnvironmentVariable("GAME_CHANNEL", channel);
        try { test(); }
        finally { Environment.SetEnvironmentVariable("GAME_CHANNEL", old); }
    }

    /// Launches a device with a saved A/B group (and other saved PlayerPrefs): the group is read at launch.
    static void LaunchWithPrefs(params (string key, int value)[] prefs)
    {
        // The first launch only provides a data directory to write the prefs into;
        // PlayerPrefs.Save flushes them before the relaunch that reads them.
        Launch();
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
        Launch(Play.DataDir);
    }

    /// A TOUTIAO player of A/B group D who first played yesterday: entering the room opens the pack store.
    static void EnterRoomAsGroupDOnALaterDay()
    {
        LaunchWithPrefs(("Smolsies_ABConfVersion204", (int)DeerCSUtils.ABConfVersionType.DType));
        var yesterday = DateTime.Now.AddDays(-1);
        // The date is written as year/month/day without zero padding, the same form the
        // LastSaveDate test below uses.
        SavedData.SetString("FirstPlayGameDate", yesterday.Year + "/" + yesterday.Month + "/" + yesterday.Day);
        EnterRoom();
        Play.Do("wait 1");
    }

    [Fact]
    public void An_egg_bought_with_enough_coins_appears_and_is_saved_too_few_coins_open_the_coins_popup()
    {
        Launch();
        SavedData.SetInt("Coins", 250);
        EnterRoom();
        // Tapping the ShopDeer entry places no egg; a deer only comes after unlock all, as the
        // paid test below shows.
        Play.Do("tap ButtonShop", "wait 1", "tap ShopDeer", "wait 1");
        Assert.DoesNotContain(AnimalTypes.deer, Eggs);

        // From 250 coins the puppy leaves 150, so it costs 100; its egg is placed, ShopPuppy is
        // saved as 1 and the shop closes.
        Play.Do("tap GameCanvas/UIShop/ShopPuppy/PriceButton", "wait 1");
        Assert.Contains(AnimalTypes.puppy, Eggs);
        Assert.Equal(150, Coins);
        Assert.Equal(1, SavedData.GetInt("ShopPuppy"));
        Assert.False(Active("UIShop"));

        // The 150 left are not enough for the cow, so coins stay at 150 and the watch-ad coins
        // popup opens in place of the shop.
        Play.Do("tap ButtonShop", "wait 1", "tap GameCanvas/UIShop/ShopCow/PriceButton", "wait 1");
        Assert.DoesNotContain(AnimalTypes.cow, Eggs);
        Assert.Equal(150, Coins);
        Assert.True(Active("PopupWatchAdGetCoins(Clone)"));
        Assert.False(Active("UIShop"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_watched_ad_pays_60_coins_while_the_days_double_rewards_last_then_30()
    {
        Launch();
        // LastSaveDate is today and the counter WatctVideoDoubleReward is at 2; the first watch
        // pays 60 and raises it to 3, and the second pays only 30, for 90 in all.
        SavedData.SetString("LastSaveDate", DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day);
        SavedData.SetInt("WatctVideoDoubleReward", 2);
        EnterRoom();
        // The 3 second wait lets the rewarded video finish before the coins are read.
        Play.Do("tap CoinsBar", "wait 1", "tap ButtonWatch", "wait 3");
        Assert.True(Logged("WJUtils.PlayGetFreeRewardVideo movie_theater"));
        Assert.Equal(60, Coins);
        Assert.Equal(3, SavedData.GetInt("WatctVideoDoubleReward"));

        Play.Do("tap ButtonClose", "wait 1", "tap AddCoinsButton", "wait 1", "tap ButtonWatch", "wait 3");
        Assert.Equal(90, Coins);
        Assert.Equal("90", World.coinsBar.text.text);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_popup_closes_the_shop_and_holds_room_taps_until_it_closes_and_the_bonus_popup_pays_10_once()
    {
        Launch();
        EnterRoom();
        // With no coins the first PriceButton tap opens the coins popup, which closes the shop and
        // sets popupActive.
        Play.Do("tap ButtonShop", "wait 1", "tap PriceButton", "wait 1");
        Assert.False(Active("UIShop"));
        Assert.True(World.instance.popupActive);
        Play.Do("tap AnimalBaby(Clone)", "wait 1");
        // The egg tap is swallowed while the popup is up, so the hatch counter stays 0; the same
        // tap after closing counts 1.
        Assert.Equal(0, SavedData.GetInt("tapToHatchCounter0"));

        Play.Do("tap ButtonClose", "wait 1");
        Assert.False(Active("PopupWatchAdGetCoins(Clone)"));
        Assert.False(World.instance.popupActive);
        Play.Do("tap AnimalBaby(Clone)", "wait 1");
        Assert.Equal(1, SavedData.GetInt("tapToHatchCounter0"));

        // Nothing in the game opens the bonus popup; World.CreatePopup makes it as it makes the others.
        World.instance.CreatePopup(Popups.BonusCoins);
        Play.Do("wait 1");
        Assert.True(World.instance.popupActive);
        // The popup shows 10, pays it into Coins on ButtonBonus, marks FirstBonusCoins as 1 and
        // closes itself.
        Assert.Equal("10", GameObject.Find("BonusText").GetComponent<UnityEngine.UI.Text>().text);
        Play.Do("tap ButtonBonus", "wait 1");
        Assert.Equal(10, Coins);
        Assert.Equal(1, SavedData.GetInt("FirstBonusCoins"));
        Assert.False(Active("PopupBonusCoins(Clone)"));
        Assert.False(World.instance.popupActive);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_HUAWEI_egg_pack_store_offers_its_pack_and_an_unpaid_answer_gives_no_eggs() => OnChannel("HUAWEI", () =>
    {
        Launch();
        EnterRoom();
        Play.Do("tap ButtonStore", "wait 1");
        Assert.True(Active("StorePopup"));
        Play.Do("tap ButtonStoreBuy", "wait 1");
        // The purchase is logged under the Eggs product id as cancelled; no dragon or unicat egg
        // is placed and ButtonStore stays.
        Assert.True(Logged("WJUtils.InAppPurchase " + IapId("Eggs") + ": cancelled"));
        Assert.DoesNotContain(AnimalTypes.dragon, Eggs);
        Assert.DoesNotContain(AnimalTypes.unicat, Eggs);
        Assert.True(Active("ButtonStore"));
        Play.Do("tap ButtonStoreClose", "wait 1");
        Assert.False(Active("StorePopup"));
        Assert.False(World.instance.popupActive);
        Assert.Empty(Engine.errors);
    });

    [Fact]
    public void The_pack_store_opens_on_a_later_days_entry_for_group_D_and_unpaid_answers_grant_nothing() => OnChannel("TOUTIAO", () =>
    {
        EnterRoomAsGroupDOnALaterDay();
        // On entry the store shows no close button and the banner is hidden; the close button is
        // tapped only after a further wait, and closing brings the banner back.
        Assert.True(Active("PopupStore"));
        Assert.False(Active("ButtonPopupStoreClose"));
        Assert.False(WJUtils.IsAdsReallyVisible());
        // Each buy button is tapped in turn, half a second apart; the product names below follow
        // the same order.
        foreach (var button in new[] { "ButtonGetAll", "ButtonGetSuit", "ButtonGetRevive", "ButtonGetGold", "ButtonGetHatch", "ButtonRemoveAds" })
            Play.Do("tap " + button, "wait 0.5");
        foreach (var product in new[] { "GetAll", "Suit", "Revive", "Gold", "Hatch", "NoAds" })
        {
            Assert.True(Logged("WJUtils.InAppPurchase " + IapId(product) + ": cancelled"));
            // A granted purchase is saved as 1 under its IAP id, so 0 means nothing was granted.
            Assert.Equal(0, SavedData.GetInt(IapId(product)));
        }
        Assert.Equal(0, Coins);
        Assert.DoesNotContain(AnimalTypes.unicat, Eggs);
        Assert.False(WJUtils.IsAdsRemoved());
        Play.Do("wait 1", "tap ButtonPopupStoreClose", "wait 1");
        Assert.False(Active("PopupStore"));
        Assert.True(WJUtils.IsAdsReallyVisible());
        Assert.Empty(Engine.errors);
    });

    [Fact]
    public void Unlock_all_and_no_ads_show_the_stores_price_and_an_unpaid_purchase_unlocks_nothing()
    {
        Launch();
        EnterRoom();
        // The room and shop both show the store's price, the shop button adding a newline and BUY
        // after it.
        Assert.Equal("0.99 USD", World.instance.noAdsPrice.text);
        Assert.True(Logged("RestorePurchases FAIL. Not supported on this platform"));
        Play.Do("tap ButtonShop", "wait 1");
        Assert.Equal("0.99 USD\nBUY", World.instance.IAPobject.price.text);
        Play.Do("tap IAPItem", "wait 1", "tap ShopDeer", "wait 1");
        // The cancelled answer leaves unlockAll false and nothing saved, the IapFade overlay fully
        // transparent and the IAP item still offered; tapping ShopDeer afterwards still places no
        // deer.
        Assert.True(Logged("PurchaseFailureReason: UserCancelled"));
        Assert.False(World.instance.unlockAll);
        Assert.Equal(0, SavedData.GetInt(Purchaser.PRODUCT_UNLOCK_ALL));
        Assert.Equal(0f, World.instance.IapFade.color.a);
        Assert.DoesNotContain(AnimalTypes.deer, Eggs);
        Assert.True(Active("IAPItem"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_banner_shows_in_the_room_and_hides_on_leaving_and_an_interstitial_shows_on_leaving_a_mini_game()
    {
        Launch();
        // These saved values let the games menu open GameDrawing, which loads build index 3.
        SavedData.SetInt("cat", 3);
        SavedData.SetInt("GamesUnlocked", 1);
        EnterRoom();
        Assert.True(WJUtils.IsAdsReallyVisible());
        Play.Do("tap ButtonBack", "wait 2");
        Assert.False(WJUtils.IsAdsReallyVisible());
        EnterRoom();
        Assert.True(WJUtils.IsAdsReallyVisible());

        Play.Do("tap ButtonGames", "wait 1", "tap GameDrawing", "wait 3");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        // Clearing the log first means the checks below see only what leaving the mini-game
        // writes.
        Play.Log.Clear();
        Play.Do("tap BtnBack", "wait 3");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Logged("WJUtils.ShowChartboost ChartboostLocationStart"));
        Assert.True(Logged("MagicTavernHelper.Track interstitial 1,1,"));
        Assert.True(Logged("MagicTavernHelper.Track interstitial 2,1,"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_ad_wrapper_loads_and_shows_through_ElmeTo_and_reports_the_native_answers()
    {
        Launch();
        // Exactly one ad service is registered, and it is a CalneNorWrapper in state 1 after
        // launch.
        var wrapper = Assert.IsType<CalneNorWrapper>(Assert.Single(AdServices.services));
        Assert.Equal(1, wrapper.state);
        var events = GameObject.Find("ElmeToEvents");
        Assert.Same(ElmeTo.instance.gameObject, events);

        // The native side answers by sending the callback's name to ElmeToEvents; the dummy bridge never does.
        var interstitial = new AdData { type = "interstitial" };
        // Loading sets the ad's state to 1; a second load of the same ad while it is still pending
        // returns false.
        Assert.True(wrapper.LoadAd(interstitial, new AdPreferences()));
        Assert.Equal(1, interstitial.state);
        Assert.False(wrapper.LoadAd(interstitial, new AdPreferences()));
        Engine.SendMessage(events, "OnInterstitialLoadedCallback", "");
        Assert.True(Logged("Ad 17 interstitial loaded"));
        // Showing resets the ad's state to 0 and puts the wrapper in state 2; the closed callback
        // returns the wrapper to 1.
        Assert.True(wrapper.ShowAd(interstitial));
        Assert.Equal(0, interstitial.state);
        Assert.Equal(2, wrapper.state);
        Engine.SendMessage(events, "OnInterstitialOpenedCallback", "");
        Engine.SendMessage(events, "OnInterstitialClosedCallback", "");
        Assert.Equal(1, wrapper.state);
        Assert.True(Logged("Ad 17 closed, completed: True"));

        // A rewarded video closed before its end is reported as not completed.
        var video = new AdData { type = "video" };
        Assert.True(wrapper.LoadAd(video, null));
        Assert.True(wrapper.ShowAd(video));
        Engine.SendMessage(events, "OnRewardedVideoOpenedCallback", "");
        // Closed with no completion callback in between, the video is logged as not completed.
        Engine.SendMessage(events, "OnRewardedVideoClosedCallback", "");
        Assert.True(Logged("Ad 17 closed, completed: False"));
        Assert.False(wrapper.LoadAd(new AdData { type = "banner" }, null));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Play_time_adds_up_over_launches_and_every_five_minutes_and_a_mini_games_time_are_tracked()
    {
        Launch();
        // A stored 295 s plus about 6 s crosses 300 s, so the five-minute event fires exactly
        // once, late in the second wait, and the total ends near 301.
        SavedData.SetDouble("total_play_time", 295);
        // Flushed before the relaunch so the 295 s are read back.
        PlayerPrefs.Save();
        Launch(Play.DataDir);
        Play.Do("wait 4");
        Assert.False(Logged("Played for 5 minutes"));
        Play.Do("wait 2");
        Assert.Single(Play.Log, line => line == "GoogleAnalytics.TrackEvent Played for 5 minutes");
        Assert.InRange(SavedData.total_play_time, 300.9, 301.1);

        SavedData.SetInt("cat", 3);
        SavedData.SetInt("GamesUnlocked", 1);
        Play.Do("tap ButtonPlay", "wait 1", "tap ButtonGames", "wait 1", "tap GameDrawing", "wait 3", "tap BtnBack", "wait 3");
        Assert.Equal("", MTUtils.Instance.minigameName);
        // The end line carries the elapsed playminigametime, formatted with the invariant culture
        // so the decimal point is a dot.
        Assert.True(Logged("RenveVanHelper.Track gameEnd Coloring," + MTUtils.Instance.playminigametime.ToString(System.Globalization.CultureInfo.InvariantCulture) + ","));
        Engine.Quit();
        Assert.True(Logged("MagicTavernHelper.Track gameEnd Smolsies,"));
        // About 301 s plus the 8 s of waits since then land the saved total inside 308 to 320.
        Assert.InRange(SavedData.GetDouble("total_play_time"), 308, 320);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void On_TOUTIAO_a_device_keeps_its_saved_AB_group_an_old_user_is_in_A_and_a_new_one_is_placed_by_its_id()
    {
        OnChannel("TOUTIAO", () =>
        {
            Launch();
            // The stand-in device id ends in 21d4a6: 2217126 % 3 = 0, group A.
            Assert.Equal(DeerCSUtils.ABConfVersionType.AType, DeerCSUtils.sABType);
            // The computed group is saved as 0 under the A/B key, so later launches keep it.
            Assert.Equal(0, PlayerPrefs.GetInt("Smolsies_ABConfVersion204", -1));

            // A saved 4 is read back as group E, not recomputed from the id.
            LaunchWithPrefs(("Smolsies_ABConfVersion204", 4));
            Assert.True(DeerCSUtils.IsEType);
            Assert.False(DeerCSUtils.IsDType);

            // The extra A_BTEST_2.0.2 flag marks an old user, who goes to group A and has 0
            // written over the saved 4.
            LaunchWithPrefs(("Smolsies_ABConfVersion204", 4), ("A_BTEST_2.0.2", 1));
            Assert.True(DeerCSUtils.IsAType);
            Assert.Equal(0, PlayerPrefs.GetInt("Smolsies_ABConfVersion204", -1));
        });
        OnChannel(null, () =>
        {
            // With no channel set the A/B test is off and the saved 4 is ignored, leaving the
            // group at NoneType.
            LaunchWithPrefs(("Smolsies_ABConfVersion204", 4));
            Assert.False(DeerCSUtils.IsOpenABTest);
            Assert.Equal(DeerCSUtils.ABConfVersionType.NoneType, DeerCSUtils.sABType);
        });
    }

    // ----- what purchases grant (the stand-ins set to paid) -----

    [Fact]
    public void Paid_unlock_all_makes_the_claim_eggs_claimable_and_paid_no_ads_removes_ads()
    {
        Launch();
        EnterRoom();
        // From here the store answers paid; unlock all also removes ads and hides both the IAP
        // item and the add-coins button.
        StoreStandIn.paid = true;
        Play.Do("tap ButtonShop", "wait 1", "tap IAPItem", "wait 1");
        Assert.True(World.instance.unlockAll);
        Assert.Equal(1, SavedData.GetInt(Purchaser.PRODUCT_UNLOCK_ALL));
        Assert.True(WJUtils.IsAdsRemoved());
        Assert.False(Active("IAPItem"));
        Assert.False(Active("AddCoinsButton"));

        // Once everything is unlocked, tapping ShopDeer places a deer egg and saves ShopDeer as 1.
        Play.Do("tap ButtonShopClose", "wait 1", "tap ButtonShop", "wait 1", "tap ShopDeer", "wait 1");
        Assert.Contains(AnimalTypes.deer, Eggs);
        Assert.Equal(1, SavedData.GetInt("ShopDeer"));

        // BuyNoAds is called directly; after a second of waiting, noAds is set and the product is
        // saved as 1.
        Purchaser.instance.BuyNoAds();
        Play.Do("wait 1");
        Assert.True(World.instance.noAds);
        Assert.Equal(1, SavedData.GetInt(Purchaser.PRODUCT_NO_ADS));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_paid_HUAWEI_egg_pack_brings_the_dragon_and_unicat_eggs_and_hides_the_store() => OnChannel("HUAWEI", () =>
    {
        Launch();
        EnterRoom();
        // WJUtils.paid sets the bridge's purchase answers, while StoreStandIn.paid in the test
        // above sets the Unity store's.
        WJUtils.paid = true;
        Play.Do("tap ButtonStore", "wait 1", "tap ButtonStoreBuy", "wait 1");
        Assert.Contains(AnimalTypes.dragon, Eggs);
        Assert.Contains(AnimalTypes.unicat, Eggs);
        // The pack saves ShopDragon and ShopUnicat as 1 and removes both the store popup and its
        // button.
        Assert.Equal(1, SavedData.GetInt("ShopDragon"));
        Assert.Equal(1, SavedData.GetInt("ShopUnicat"));
        Assert.False(Active("StorePopup"));
        Assert.False(Active("ButtonStore"));
        Assert.Empty(Engine.errors);
    });

    [Fact]
    public void A_paid_pack_of_everything_brings_the_unicat_egg_99999_coins_and_no_ads_once() => OnChannel("TOUTIAO", () =>
    {
        EnterRoomAsGroupDOnALaterDay();
        WJUtils.paid = true;
        Play.Do("tap ButtonGetAll", "wait 2");
        // The pay event carries the pack's display name, a price of 12 and the currency CNY.
        Assert.True(Logged("MagicTavernHelper.Track pay 1,畅玩包,12,CNY"));
        Assert.Equal(1, SavedData.GetInt(IapId("GetAll")));
        Assert.Contains(AnimalTypes.unicat, Eggs);
        Assert.Equal(99999, Coins);
        Assert.True(WJUtils.IsAdsRemoved());
        Assert.False(Active("PopupStore"));

        // The next launch's room entry finds the purchase already granted.
        Launch(Play.DataDir);
        // Entering again must not grant a second time: coins stay 99999 and exactly one unicat egg
        // exists.
        EnterRoom();
        Assert.Equal(99999, Coins);
        Assert.Single(Eggs, type => type == AnimalTypes.unicat);
        Assert.False(Active("PopupStore"));
        Assert.Empty(Engine.errors);
    });

    [Fact]
    public void A_purchase_the_bridge_reports_is_granted_once_on_the_next_room_entry()
    {
        Launch();
        WJUtils.paid = true;
        WJUtils.InAppPurchase(-1, IapId("Gold"), null);
        // With paid turned off before the room is entered, only the purchase already recorded can
        // account for the 99999 coins.
        WJUtils.paid = false;
        EnterRoom();
        Assert.Equal(99999, Coins);
        Assert.Equal(1, SavedData.GetInt(IapId("Gold")));

        // Gold owned: the coins popup no longer opens.
        Play.Do("tap CoinsBar", "wait 1");
        Assert.False(Active("PopupWatchAdGetCoins(Clone)"));

        // A second room entry after going back leaves the coins at 99999 instead of adding them
        // again.
        Play.Do("tap ButtonBack", "wait 2");
        EnterRoom();
        Assert.Equal(99999, Coins);
        Assert.Empty(Engine.errors);
    }
}
