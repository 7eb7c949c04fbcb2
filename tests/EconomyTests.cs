/*
 * Checks the room's economy and saved progress: trash, reward coins, gifts, the coins bar, shop
 * prices, the daily double reward, decoration dragging, paintings, trophies and the matching
 * machine. Most tests write keys and JSON lists into SavedData after Play.Launch and before
 * entering the room, so that the room builds from them. They then drive the room with Play.Do and
 * compare the scene's objects with what SavedData holds afterwards. One test quits and relaunches
 * with Play.DataDir, and two go back to the menu and in again, to check what survives a rebuild.
 * Every test ends by asserting that the engine logged no errors.
 */
using System.IO;
using System.Linq;
using CalneNor;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class EconomyTests
{
    /// Into the room, and a second more for what comes late (the last saved gift, a painting's coins).
    static void EnterRoom()
    {
        Play.EnterRoom();
        Play.Do("wait 1");
    }

    /// An adult of `type` in the saved progress, standing at x on the floor.
    static void SavedAdult(AnimalTypes type, int id, float x)
    {
        // Writes one adult the way the room reads it back: 3 under the type's name, the id under
        // Number, x with two decimals, z fixed at 1.00, and the first-appearance flag. AnimalId is
        // left one past this id, so with ids given in rising order the last call leaves it one
        // past the highest. For example, SavedAdult(cat, 0, -6) writes cat = 3, catNumber = 0,
        // catx = "-6.00" and AnimalId = 1.
        SavedData.SetInt(type.ToString(), 3);
        SavedData.SetInt(type + "Number", id);
        SavedData.SetString(type + "x", x.ToString("0.00"));
        SavedData.SetString(type + "z", "1.00");
        SavedData.SetInt("AnimalId", id + 1);
        SavedData.SetInt("animalId " + id + "_first_time_appear", 1);
    }

    static void SavedRewardCoin(int id, float x, float z)
    {
        // One untaken reward coin. RewardCoin{id} = 0 marks it as lying on the floor (tapping it
        // turns that to 1), and its x and z are stored as doubles. GlobalCoinId moves one past the
        // id, so the next coin gets a new number.
        SavedData.SetInt("GlobalCoinId", id + 1);
        SavedData.SetInt("RewardCoin" + id, 0);
        SavedData.SetDouble("RewardCoin" + id + "x", x);
        SavedData.SetDouble("RewardCoin" + id + "z", z);
    }

    [Fact]
    public void Tapping_trash_pays_its_coins_and_saves_the_list_without_it_and_a_reward_coin_is_marked_taken()
    {
        Play.Launch();
        // One piece of trash at x 4, z 1, worth 2 coins. Type 1 spawns as Trash1(Clone), just as
        // type 6 spawns as Trash6(Clone) in the next test.
        SavedData.SetJSON("TrashList", "{\"list\":[{\"x\":4,\"z\":1,\"type\":1,\"coinAmount\":2}]}");
        SavedRewardCoin(0, -4, 1);
        EnterRoom();

        // The tap removes the trash, adds its 2 coins and saves the list without it.
        Play.Do("tap Trash1(Clone)", "wait 1");
        Assert.Null(GameObject.Find("Trash1(Clone)"));
        Assert.Equal(2, SavedData.GetInt("Coins"));
        Assert.Equal("{\"list\":[]}", SavedData.GetJSON("TrashList"));

        // The saved coin at x −4 is picked up: its flag turns to 1 and the total goes 2 + 1 = 3,
        // which the bar shows.
        Play.Do("tap CoinPickup", "wait 1");
        Assert.Null(GameObject.Find("CoinPickup"));
        Assert.Equal(1, SavedData.GetInt("RewardCoin0"));
        Assert.Equal(3, SavedData.GetInt("Coins"));
        Assert.Equal("3", World.coinsBar.text.text);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_coins_bar_counts_a_coin_when_it_arrives_takes_a_price_and_shows_when_coins_are_not_enough()
    {
        Play.Launch();
        SavedData.SetInt("Coins", 120);
        SavedData.SetJSON("TrashList", "{\"list\":[{\"x\":4,\"z\":1,\"type\":6,\"coinAmount\":1}]}");
        EnterRoom();

        // The coin flies for half a second before the total rises.
        Play.Do("tap Trash6(Clone)", "frames 10");
        // Ten frames after the tap, one Coin is still flying and the bar still shows 120. Half a
        // second later it has landed, and 120 + 1 = 121 is both shown and saved.
        Assert.Single(Object.FindObjectsOfType<Coin>());
        Assert.Equal("120", World.coinsBar.text.text);
        Play.Do("wait 0.5");
        Assert.Empty(Object.FindObjectsOfType<Coin>());
        Assert.Equal("121", World.coinsBar.text.text);
        Assert.Equal(121, SavedData.GetInt("Coins"));

        // The puppy egg costs 100; the elephant's 150 is more than is left.
        Play.Do("tap ButtonShop", "wait 1", "tap GameCanvas/UIShop/ShopPuppy/PriceButton", "wait 1");
        // The puppy key goes from absent (−1 by default) to 0, a new egg, and 121 − 100 = 21
        // remains.
        Assert.Equal(0, SavedData.GetInt("puppy", -1));
        Assert.Equal("21", World.coinsBar.text.text);
        Assert.Equal(21, SavedData.GetInt("Coins"));
        Play.Do("tap ButtonShop", "wait 1", "tap GameCanvas/UIShop/ShopElephant/PriceButton", "frames 10");
        // The elephant's 150 is more than 21, so the bar's image is tinted away from white, the
        // elephant stays absent and the coins stay at 21.
        Assert.NotEqual(Color.white, World.coinsBar.GetComponent<Image>().color);
        Assert.Equal(-1, SavedData.GetInt("elephant", -1));
        Assert.Equal(21, SavedData.GetInt("Coins"));
        Assert.Empty(Engine.errors);
    }

    // The daily double reward
    [Fact]
    public void A_new_day_brings_back_three_double_rewards_and_the_tip_goes_when_they_are_used()
    {
        Play.Launch();
        // A save date long past counts as a new day, so entering turns WatctVideoDoubleReward from
        // 3 back to 0. The key counts rewards used, and the tip shows while fewer than three have
        // been used.
        SavedData.SetString("LastSaveDate", "2000/1/1");
        SavedData.SetInt("WatctVideoDoubleReward", 3);
        EnterRoom();
        Assert.Equal(0, SavedData.GetInt("WatctVideoDoubleReward"));
        var tip = World.coinsBar.Tip;
        Assert.True(tip.activeSelf);

        Play.Do("tap CoinsBar", "wait 1");
        // Each watched video pays 60 coins, so the total goes 60, 120, 180 over the three.
        foreach (int total in new[] { 60, 120, 180 })
        {
            Assert.True(tip.activeSelf);
            Play.Do("tap ButtonWatch", "wait 3");
            Assert.Equal(total, SavedData.GetInt("Coins"));
        }
        Assert.Equal(3, SavedData.GetInt("WatctVideoDoubleReward"));
        Assert.False(tip.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_coin_gift_launches_five_coins_saved_where_they_start_and_a_restart_brings_them_back()
    {
        Play.Launch();
        // One coin gift at x 2, z −0.5, with a coinAmount of 10.
        SavedData.SetJSON("GiftList", "{\"list\":[{\"x\":2,\"z\":-0.5,\"type\":0,\"coinAmount\":10,\"giftName\":\"\"}]}");
        EnterRoom();

        Play.Do("tap Giftbox(Clone)", "frames 3");
        // Three frames after the tap, five CoinReward objects exist, numbered 0 to 4, each thrown
        // upward and sideways away from the gift's x of 2.
        var coins = Object.FindObjectsOfType<CoinReward>().OrderBy(c => c.id).ToArray();
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, coins.Select(c => c.id));
        Assert.All(coins, c => Assert.True(c.rb.velocity.y > 0 && Mathf.Abs(c.rb.velocity.x) > 0));
        Assert.All(coins, c => Assert.Equal(System.Math.Sign(c.worldPos.x - 2), System.Math.Sign(c.rb.velocity.x)));
        // The default of 1 makes a missing key fail the check. Each coin must be saved as untaken
        // at the x it started from, and GlobalCoinId ends at 5, one past the last coin.
        Assert.All(coins, c => Assert.Equal(0, SavedData.GetInt("RewardCoin" + c.id, 1)));
        Assert.All(coins, c => Assert.Equal(c.worldPos.x, (float)SavedData.GetDouble("RewardCoin" + c.id + "x")));
        Assert.Equal(5, SavedData.GetInt("GlobalCoinId"));
        Assert.Equal("{\"list\":[]}", SavedData.GetJSON("GiftList"));

        // The wait lets the coins come down before the quit. Relaunching with Play.DataDir
        // rebuilds the room from the same saved data.
        Play.Do("wait 2");
        Engine.Quit();
        Play.Launch(Play.DataDir);
        EnterRoom();
        var back = Object.FindObjectsOfType<CoinReward>().OrderBy(c => c.id).ToArray();
        // Restored coins stand at their saved start x, read from their parent's position, and are
        // touchable as Trash.
        Assert.Equal(coins.Select(c => c.worldPos.x), back.Select(c => c.transform.parent.position.x));
        Assert.All(back, c => Assert.Equal(TouchableTypes.Trash, c.GetComponent<Touchable>().type));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Each_gift_kind_gives_what_it_says_when_tapped_and_leaves_the_saved_list()
    {
        Play.Launch();
        // An item gift as a mini-game's checkpoint leaves it (no place, no name), the clothes rack's, the machine's
        // and a coin gift.
        SavedData.SetJSON("GiftList", "{\"list\":[" +
            "{\"x\":0,\"z\":0,\"type\":1,\"coinAmount\":0,\"giftName\":\"\"}," +
            "{\"x\":-4,\"z\":1.5,\"type\":3,\"coinAmount\":0,\"giftName\":\"\"}," +
            "{\"x\":4.5,\"z\":1.5,\"type\":2,\"coinAmount\":0,\"giftName\":\"\"}," +
            "{\"x\":-1.5,\"z\":-0.5,\"type\":0,\"coinAmount\":10,\"giftName\":\"\"}]}");
        EnterRoom();
        var ball = GameObject.Find("Ball");
        Assert.Null(ball);

        // Each tap takes whichever Giftbox(Clone) Find returns, so four taps open the four gifts
        // one by one.
        Play.Do("tap Giftbox(Clone)", "wait 1", "tap Giftbox(Clone)", "wait 1", "tap Giftbox(Clone)", "wait 1", "tap Giftbox(Clone)", "wait 1");
        // The item gift brings the Ball, the type 3 gift the clothes rack, the type 2 gift the
        // machine, and the coin gift five reward coins.
        Assert.Equal(1, SavedData.GetInt("Item_Ball_claimed"));
        Assert.NotNull(GameObject.Find("Ball"));
        Assert.Equal(1, SavedData.GetInt("ClothesRackOwned"));
        Assert.True(World.instance.ClothesRack.activeSelf);
        Assert.Equal(1, SavedData.GetInt("MatchingMachine"));
        Assert.NotNull(World.instance.machine);
        Assert.Equal(5, Object.FindObjectsOfType<CoinReward>().Length);
        Assert.Null(GameObject.Find("Giftbox(Clone)"));
        Assert.Equal("{\"list\":[]}", SavedData.GetJSON("GiftList"));
        Assert.Empty(Engine.errors);
    }

    // Which item an item gift brings
    [Fact]
    public void Item_gifts_bring_the_locked_items_in_line_skipping_those_already_claimed()
    {
        Play.Launch();
        // With the Ball already claimed, the two nameless item gifts are named Toilet and
        // Trampoline, in that order. Each is placed at its item's x in the room.
        SavedData.SetInt("Item_Ball_claimed", 1);
        const string itemGift = "{\"x\":0,\"z\":0,\"type\":1,\"coinAmount\":0,\"giftName\":\"\"}";
        SavedData.SetJSON("GiftList", "{\"list\":[" + itemGift + "," + itemGift + "]}");
        EnterRoom();

        var gifts = World.instance.listGifts.list;
        Assert.Equal(new[] { "Toilet", "Trampoline" }, gifts.Select(g => g.giftName));
        // The x of the named room item in ItemsDisplay.
        float X(string item) => ItemsDisplay.instance.roomItems.Single(r => r.name == item).item.transform.position.x;
        Assert.Equal(new[] { X("Toilet"), X("Trampoline") }, gifts.Select(g => g.go.transform.position.x));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_decoration_is_dragged_along_the_floor_and_stays_within_the_room()
    {
        Play.Launch();
        EnterRoom();
        var plant = GameObject.Find("Plant").transform;
        Vector3 start = plant.position;
        Vector2 at = Camera.main.WorldToScreenPoint(start);

        // Right on the screen moves it right; up moves it back, deeper into the room.
        Play.Do($"drag Plant {at.x + 120} {at.y + 60}", "frames 2");
        // World units per screen pixel of the orthographic camera. With a size of 5 on a
        // 1000-pixel-high screen this is 10 / 1000 = 0.01, so 120 pixels right move the plant 1.2
        // units.
        float unitsPerPixel = Camera.main.orthographicSize * 2 / Screen.height;
        Assert.Equal(start.x + 120 * unitsPerPixel, plant.position.x, 2);
        Assert.Equal(start.z + 60 * unitsPerPixel, plant.position.z, 2);
        // The plant's y follows its z divided by 2.7475, to three decimals.
        Assert.Equal(plant.position.z / 2.7475f, plant.position.y, 3);

        // It goes no deeper than the back of the floor, nor out of the room.
        Play.Do("drag Plant 1919 1079", "frames 2");
        Assert.Equal(2.8f, plant.position.z, 3);
        Assert.InRange(plant.position.x, 7, World.instance.roomWidthRight);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_painting_from_coloring_hangs_in_its_frame_and_pays_its_coins_once()
    {
        Play.Launch();
        // A 300 × 200 picture is saved as Picture1.png in the data folder, with 3 coins owed and
        // painting 1 marked as new, before the room is entered.
        var picture = new Texture2D(300, 200);
        File.WriteAllBytes(Path.Combine(Play.DataDir, "Picture1.png"), picture.EncodeToPNG());
        SavedData.SetInt("CoinsFromPainting", 3);
        World.newPainting = 1;
        EnterRoom();

        var paintings = World.instance.paintings;
        // Only slot 1 holds a painting. Its scale is the picture's size in hundreds of pixels, so
        // 300 × 200 gives (3, 2, 1).
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, paintings.Length).Where(i => paintings[i] != null));
        Assert.Equal(300, paintings[1].rend.material.mainTexture.width);
        Assert.Equal(new Vector3(3, 2, 1), paintings[1].rend.transform.localScale);
        // The 3 owed coins plus 1 for the new painting make 4, and the owed count is cleared.
        Assert.Equal(4, Object.FindObjectsOfType<CoinReward>().Length);
        Assert.Equal(0, SavedData.GetInt("CoinsFromPainting"));

        // Back to the menu and in again: the painting still hangs, and no more coins come.
        Play.Do("tap ButtonBack", "wait 2", "tap ButtonPlay", "wait 2");
        Assert.NotNull(World.instance.paintings[1]);
        Assert.Equal(4, Object.FindObjectsOfType<CoinReward>().Length);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Trophies_and_the_shirt_show_from_saved_progress_and_a_new_trophy_is_scrolled_to()
    {
        Play.Launch();
        // Trophy level 3, a pending scroll to the trophy, 2 football wins and football reward 4
        // are saved before entering.
        SavedData.SetInt("trophieLevel", 3);
        SavedData.SetInt("scrollToTrophy", 1);
        SavedData.SetInt("FootballWins", 2);
        SavedData.SetInt("ActiveFootballReward", 4);
        EnterRoom();

        var trophies = World.instance.trophies;
        Assert.True(trophies.shelf.activeSelf);
        // Level 3 shows the first three of the five trophies, and the camera ends within 8 units
        // of the third. The scroll flag is cleared once the scroll is done.
        Assert.Equal(new[] { true, true, true, false, false }, trophies.trophies.Select(t => t.activeSelf));
        Assert.InRange(Camera.main.transform.position.x, trophies.trophies[2].transform.position.x - 8, trophies.trophies[2].transform.position.x + 8);
        Assert.Equal(0, SavedData.GetInt("scrollToTrophy"));
        var shirt = World.instance.footballTrophies;
        // The shirt's sprite is Shirt4, from reward 4. Its number and its count of shown
        // signatures are both 2, the saved wins.
        Assert.Equal("Shirt4", shirt.shirtSprite.sprite.name);
        Assert.Equal("2", shirt.shirtNumber.text);
        Assert.Equal(2, shirt.signatureHolder.signatures.Count(s => s.gameObject.activeSelf));

        // A football win: the room scrolls to the shirt and pays five coins.
        SavedData.SetInt("FootballWins", 3);
        // This flag asks the rebuilt room to scroll to the shirt.
        SavedData.SetInt("ScrollToFootballTrophy", 1);
        Play.Do("tap ButtonBack", "wait 2", "tap ButtonPlay", "wait 2");
        Assert.InRange(Camera.main.transform.position.x, shirt.transform.position.x - 8, shirt.transform.position.x + 8);
        // Fetched again, since going back to the menu and in again builds the room anew. The
        // number now reads the 3 wins.
        shirt = World.instance.footballTrophies;
        Assert.Equal("3", shirt.shirtNumber.text);
        // Dragging from screen x 400 to 1400 scrolls the room, and the number must stay within one
        // pixel of the shirt's x.
        Play.Do("drag 400 300 1400 300", "wait 1"); // the number scrolls with the shirt
        Assert.Equal(Pointer.ScreenPointOf(shirt.shirtSprite.gameObject).x, Pointer.ScreenPointOf(shirt.shirtNumber.gameObject).x, 1);
        // Five reward coins arrive, and the scroll flag is cleared.
        Assert.Equal(5, Object.FindObjectsOfType<CoinReward>().Length);
        Assert.Equal(0, SavedData.GetInt("ScrollToFootballTrophy"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Two_adults_unlock_the_machine_a_wrong_pair_shows_the_hint_and_a_right_pair_makes_the_missing_egg()
    {
        Play.Launch();
        // Cat, cow and puppy are saved as ids 0, 1 and 2, which leaves AnimalId at 3.
        SavedAdult(AnimalTypes.cat, 0, -6);
        SavedAdult(AnimalTypes.cow, 1, -3);
        SavedAdult(AnimalTypes.puppy, 2, 6);
        EnterRoom();
        // With these adults, the room sets MatchingMachineUnlocked on entering and leaves a gift
        // box; tapping the box gives the machine.
        Assert.Equal(1, SavedData.GetInt("MatchingMachineUnlocked"));
        Play.Do("tap Giftbox(Clone)", "wait 1");
        var machine = World.instance.machine;
        Assert.NotNull(machine);
        Assert.Equal(1, SavedData.GetInt("MatchingMachine"));

        // Cat and cow make nothing: the hint shows the pair that does.
        Play.Do("drag Animal(Clone)#1 pod1_snap", "wait 1", "drag Animal(Clone)#2 pod2_snap", "wait 1", "tap ButtonMachineStart", "wait 3");
        // A wrong pair makes no cheetah and opens the hint, whose result sprite is the cheetah
        // egg.
        Assert.Equal(MachineResults.Wrong, machine.result);
        Assert.Equal(PopupState.Active, machine.matchingHint.state);
        Assert.Equal("cheetahEgg", machine.matchingHint.hintObject.result.sprite.name);
        Assert.Equal(-1, SavedData.GetInt("cheetah", -1));

        // The cow out, the puppy in: a cheetah egg.
        Play.Do("drag Animal(Clone)#2 700 300", "wait 1");
        Play.Do("drag Animal(Clone)#3 pod2_snap", "wait 1");
        // The result is already Correct before Start. Start then makes a cheetah egg under the
        // next id, 3, and counts one matching.
        Assert.Equal(MachineResults.Correct, machine.result);
        Play.Do("tap ButtonMachineStart", "wait 3");
        Assert.Equal(0, SavedData.GetInt("cheetah", -1));
        Assert.Equal(3, SavedData.GetInt("cheetahNumber"));
        Assert.Equal(1, SavedData.GetInt("MatchingCount"));
        Assert.Contains(World.instance.babyAnimals, b => b.animalData.type == AnimalTypes.cheetah);
        Assert.Empty(Engine.errors);
    }

    // The matching rule
    [Fact]
    public void A_pair_matches_in_either_order_but_not_once_its_kind_is_owned()
    {
        Play.Launch();
        // Here cat and puppy are ids 0 and 1, and the machine is saved as unlocked and owned, so
        // no gift is needed.
        SavedAdult(AnimalTypes.cat, 0, -6);
        SavedAdult(AnimalTypes.puppy, 1, 6);
        SavedData.SetInt("MatchingMachineUnlocked", 1);
        SavedData.SetInt("MatchingMachine", 1);
        EnterRoom();
        var machine = World.instance.machine;

        // The scheme's pair is cat and puppy; the other way round makes a cheetah egg all the same.
        Play.Do("drag Animal(Clone)#2 pod1_snap", "wait 1", "drag Animal(Clone)#1 pod2_snap", "wait 1");
        Assert.Equal(MachineResults.Correct, machine.result);
        Play.Do("tap ButtonMachineStart", "wait 3");
        Assert.Equal(0, SavedData.GetInt("cheetah", -1));

        // With a cheetah in the room the same pair makes nothing.
        Play.Do("drag Animal(Clone)#2 pod1_snap", "wait 1", "drag Animal(Clone)#1 pod2_snap", "wait 1");
        Assert.Equal(MachineResults.Wrong, machine.result);
        Play.Do("tap ButtonMachineStart", "wait 3");
        Assert.Equal(1, SavedData.GetInt("MatchingCount"));
        Assert.Empty(Engine.errors);
    }

    // A saved matching whose partner is not found leaves the machine free, so a wrong pair makes nothing
    [Fact]
    public void A_saved_matching_without_its_partner_leaves_the_machine_free()
    {
        Play.Launch();
        SavedAdult(AnimalTypes.cat, 0, -6);
        SavedAdult(AnimalTypes.cow, 1, 6);
        SavedData.SetInt("MatchingMachineUnlocked", 1);
        SavedData.SetInt("MatchingMachine", 1);
        // A saved running matching whose second animal id is 5, while only ids 0 and 1 exist.
        SavedData.SetInt("MatchingMachineActive", 1);
        SavedData.SetInt("MatchingAnimal2", 5);
        EnterRoom();
        var machine = World.instance.machine;

        // Placing the cow in the second pod then gives a Wrong result, with the machine idle and
        // no baby made.
        Play.Do("drag Animal(Clone)#2 pod2_snap", "wait 3");
        Assert.Equal(MachineResults.Wrong, machine.result);
        Assert.False(machine.working);
        Assert.Empty(World.instance.babyAnimals);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_scheme_popup_lists_the_pairs_greying_the_kinds_not_owned_and_closes()
    {
        Play.Launch();
        // Only the cat and the puppy are owned.
        SavedAdult(AnimalTypes.cat, 0, -5);
        SavedAdult(AnimalTypes.puppy, 1, 5);
        SavedData.SetInt("MatchingMachineUnlocked", 1);
        SavedData.SetInt("MatchingMachine", 1);
        EnterRoom();

        // In each row an owned kind shows at alpha 1 and a missing one at 0.5. The cheetah row has
        // both parents owned but not the result; the hamster row has only its first parent owned.
        Play.Do("tap ButtonMachineScheme", "wait 1");
        var popup = World.instance.machineSchemePopup;
        Assert.True(popup.gameObject.activeSelf);
        var cheetah = popup.items.Single(i => i.result == AnimalTypes.cheetah);
        Assert.Equal(new[] { 1f, 1f, 0.5f }, new[] { cheetah.spineObject1.color.a, cheetah.spineObject2.color.a, cheetah.spineResult.color.a });
        var hamster = popup.items.Single(i => i.result == AnimalTypes.hamster);
        Assert.Equal(new[] { 1f, 0.5f, 0.5f }, new[] { hamster.spineObject1.color.a, hamster.spineObject2.color.a, hamster.spineResult.color.a });
        // The cheetah row's first skeleton wears the cat skin.
        Assert.Equal("cat", cheetah.spineObject1.Skeleton.Skin.ToString());

        // Close hides the popup.
        Play.Do("tap ButtonSchemeClose", "wait 1");
        Assert.False(popup.gameObject.activeSelf);
        Assert.Empty(Engine.errors);
    }
}
