/*
 * Drives the fairy's dress-up scene with scripted taps, drags and waits, then checks what the
 * Model components report per category, how item cells lock, and what reaches the room. Every test
 * starts from Play.Launch; all but the first then jump straight in with Direct, while the first
 * walks there from the room, so the return trip and the saved dress are covered too. Objects are
 * found by their scene names, so a missing name ends in a null reference inside the helpers. The
 * last test sets a process environment variable and clears it in a finally block, so later tests
 * do not inherit it.
 */
using System;
using CalneNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using Pointer = UnityEngine.StandIn.Pointer;

public class DressUpTests
{
    /// <summary>
    /// Reads outfits through the Model on the named object, which is fenrefen_m or fenrefen in
    /// these tests.
    /// </summary>
    static Model ModelIn(string name) => GameObject.Find(name).GetComponent<Model>();
    static ScrollItemUtil Cell(string name) => GameObject.Find(name).GetComponent<ScrollItemUtil>();
    /// <summary>
    /// Screen-space y of the named object. The tests take 0 to 1080 as on screen and below 0 as
    /// scrolled off the bottom.
    /// </summary>
    static float ScreenY(string name) => Pointer.ScreenPointOf(GameObject.Find(name)).y;
    /// <summary>
    /// Finds the overlay by name anywhere under the cell and reports its own active flag, which
    /// does not depend on whether its parents are active.
    /// </summary>
    static bool Shows(string cell, string overlay) => WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find(cell), overlay).activeSelf;

    /// The dress-up by the start's `scene` command, once its bars are in and the tail items shown.
    static void Direct() => Play.Do("scene Torvilor", "wait 6");

    /// Drags the tail items up, so that the last two, which are locked, come into view.
    static void ScrollToTheLastTails() => Play.Do("drag p001_tail_10 1432 1000", "wait 1");

    [Fact]
    public void The_mermaid_is_dressed_by_tap_drag_and_video_through_both_bars_and_the_room_keeps_the_dress()
    {
        Play.Launch();
        // An adult cat brings the fairy's box; claiming it brings the fairy, whom a tap follows to her dress-up.
        SavedData.SetInt("cat", 3);
        Play.Do("wait 4", "tap ButtonPlay", "wait 3", "tap TorvilorBox", "wait 3", "tap fenrefen_m", "wait 6");
        // The tap on fenrefen_m leads to build index 7; the room is index 1, as checked after
        // Next.
        Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);
        var model = ModelIn("fenrefen_m");

        // A tap and a drag onto the model both select a cell. The selected index is the number
        // that ends the cell's name, so p001_tail_2 gives 2 and p001_tail_3 gives 3.
        Play.Do("tap p001_tail_2", "wait 1");
        Assert.Equal(2, model.getCategorySelectedIndex("p001_tail"));
        Play.Do("drag p001_tail_3 fenrefen_m", "wait 1");
        Assert.Equal(3, model.getCategorySelectedIndex("p001_tail"));

        // The items bar scrolls to the last tail, which a rewarded video opens and puts on.
        Assert.True(ScreenY("p001_tail_32") < 0f);
        // The drag moves p001_tail_10 to screen point (1432, 1000), which lifts p001_tail_32 from
        // below y 0 into the 0–1080 band.
        ScrollToTheLastTails();
        Assert.InRange(ScreenY("p001_tail_32"), 0f, 1080f);
        Assert.True(Cell("p001_tail_32").CheckItemLock());
        // The tap plays the rewarded video. The three-second wait lets it finish, after which the
        // cell is unlocked and tail 32 is worn.
        Play.Do("tap p001_tail_32", "wait 3");
        Assert.False(Cell("p001_tail_32").CheckItemLock());
        Assert.Equal(32, model.getCategorySelectedIndex("p001_tail"));

        // The category bar scrolls to the necklaces.
        Assert.True(ScreenY("p001_neck") < 100f);
        // Dragging the category cell p001_tail to (1771, 1050) scrolls the category bar until
        // p001_neck stands above y 100.
        Play.Do("drag p001_tail 1771 1050", "wait 1");
        Assert.InRange(ScreenY("p001_neck"), 100f, 1080f);
        Play.Do("tap p001_neck", "wait 2", "tap p001_neck_2", "wait 1");
        Assert.Equal(2, model.getCategorySelectedIndex("p001_neck"));

        // Next saves and shows the dress, then the room's fairy wears it.
        Play.Do("tap next", "wait 6");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // The room records the fairy's state under NpcState_fenrefen, which reads "Fish" after she
        // leaves the dress-up wearing a tail.
        Assert.Equal("Fish", PlayerPrefs.GetString("NpcState_fenrefen"));
        // A fresh lookup, since the room holds its own fenrefen_m, which must show the tail and
        // necklace chosen in the dress-up.
        var npc = ModelIn("fenrefen_m");
        Assert.Equal(32, npc.getCategorySelectedIndex("p001_tail"));
        Assert.Equal(2, npc.getCategorySelectedIndex("p001_neck"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_hat_put_on_the_mermaid_stays_on_when_a_dress_turns_her_into_the_girl()
    {
        Play.Launch();
        Direct();
        // The hat is chosen while fenrefen_m is dressed. The dress then switches the lookup to
        // fenrefen, which still reports hat 2 beside dress 2.
        Play.Do("tap p001_hat", "wait 2", "tap p001_hat_2", "wait 1");
        Play.Do("drag p001_tail 1771 1050", "wait 1", "tap p001_dress", "wait 2", "tap p001_dress_2", "wait 1");
        var girl = ModelIn("fenrefen");
        Assert.Equal(2, girl.getCategorySelectedIndex("p001_dress"));
        Assert.Equal(2, girl.getCategorySelectedIndex("p001_hat"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_cell_is_locked_in_every_state_but_enabled_and_shows_how_it_opens_which_unpaid_or_without_coins_it_does_not()
    {
        Play.Launch();
        Direct();
        var cell = Cell("p001_tail_2");
        // Every value of eItemState is forced onto one cell in turn. doFresh after setItemState
        // redraws the overlays that the checks read.
        foreach (eItemState state in Enum.GetValues(typeof(eItemState)))
        {
            cell.setItemState(state);
            cell.doFresh();
            // Only eItemEnable leaves the cell unlocked with its lock overlay hidden. The video
            // overlay shows only for eItemNeedGetfree, and the price overlay only for
            // eItemNeedStar.
            Assert.Equal(state != eItemState.eItemEnable, cell.CheckItemLock());
            Assert.Equal(state != eItemState.eItemEnable, Shows("p001_tail_2", "lock"));
            Assert.Equal(state == eItemState.eItemNeedGetfree, Shows("p001_tail_2", "video"));
            Assert.Equal(state == eItemState.eItemNeedStar, Shows("p001_tail_2", "price"));
        }
        // Puts the cell back to enabled, the state in which the other tests tap it.
        cell.setItemState(eItemState.eItemEnable);
        cell.doFresh();

        // The suit's first tail waits for the suit, whose store answers unpaid.
        var model = ModelIn("fenrefen_m");
        // Kept so that the later tap on the coins tail can be shown to change nothing.
        int tail = model.getCategorySelectedIndex("p001_tail");
        Assert.Equal(eItemState.eItemNeedNewGift, Cell("p001_tail_1").getItemState());
        Assert.True(Shows("p001_tail_1", "lock"));
        // buybutton opens MiniStore_Starter(Clone). After close, Find no longer sees it, no
        // purchase has happened, and tail 1 stays locked.
        Play.Do("tap p001_tail_1", "wait 1", "tap buybutton", "wait 1");
        Assert.NotNull(GameObject.Find("MiniStore_Starter(Clone)"));
        Play.Do("tap close", "wait 1");
        Assert.Null(GameObject.Find("MiniStore_Starter(Clone)"));
        Assert.True(Cell("p001_tail_1").CheckItemLock());

        // The coins tail shows its row's price, but coins open nothing outside the A/B test's D and E groups.
        ScrollToTheLastTails();
        Assert.Equal(eItemState.eItemNeedStar, Cell("p001_tail_31").getItemState());
        // The price text under p001_tail_31 reads 50, the cost that the D-group test later takes
        // from 60 coins.
        Assert.Equal("50", WJUtils.FindComponent<UnityEngine.UI.Text>(GameObject.Find("p001_tail_31"), "Text").text);
        Assert.True(Shows("p001_tail_32", "video"));
        // Outside the D and E groups the tap leaves the cell locked and the worn tail at the index
        // kept above.
        Play.Do("tap p001_tail_31", "wait 1");
        Assert.True(Cell("p001_tail_31").CheckItemLock());
        Assert.Equal(tail, model.getCategorySelectedIndex("p001_tail"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_bought_suit_puts_the_gift_dress_on_the_mermaid_and_opens_its_items()
    {
        Play.Launch();
        // With paid set, the store's yes completes the suit: all seven listed parts sit at index 1
        // and tail 1 is open.
        WJUtils.paid = true;
        Direct();
        Play.Do("tap p001_tail_1", "wait 1", "tap buybutton", "wait 1", "tap yes", "wait 1");
        var model = ModelIn("fenrefen_m");
        foreach (var part in new[] { "p001_hair", "p001_hat", "p001_tail", "p001_top", "p001_waist", "p001_wing", "p001_mask" })
            Assert.Equal(1, model.getCategorySelectedIndex(part));
        Assert.False(Cell("p001_tail_1").CheckItemLock());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void In_the_D_group_coins_open_an_item_and_too_few_coins_offer_more()
    {
        Play.Launch();
        // The D group, 60 coins and GAME_CHANNEL are written first. The second Launch with
        // Play.DataDir then starts from that saved data.
        PlayerPrefs.SetInt("Smolsies_ABConfVersion204", (int)DeerCSUtils.ABConfVersionType.DType);
        SavedData.SetInt("Coins", 60);
        SavedData.Save();
        Environment.SetEnvironmentVariable("GAME_CHANNEL", "TOUTIAO");
        try
        {
            Play.Launch(Play.DataDir);
            Direct();
            // P001Controller's coins bar is active in the D group and shows the 60 coins saved
            // above.
            var coins = P001Controller.instance;
            Assert.True(coins.gameObject.activeSelf);
            Assert.Equal("60", coins.coinsBar.text.text);
            ScrollToTheLastTails();
            // Tail 31 costs 50, so 60 − 50 leaves 10 coins; the cell unlocks and tail 31 goes on.
            Play.Do("tap p001_tail_31", "wait 1");
            Assert.Equal(10, SavedData.GetInt("Coins"));
            Assert.False(Cell("p001_tail_31").CheckItemLock());
            Assert.Equal(31, ModelIn("fenrefen_m").getCategorySelectedIndex("p001_tail"));

            // Hair 35 is beyond the remaining 10 coins: nothing is taken, the cell stays locked,
            // and the popup offering coins for a video opens.
            Play.Do("tap p001_hair", "wait 2", "drag p001_hair_10 1432 1000", "wait 1", "tap p001_hair_35", "wait 1");
            Assert.Equal(10, SavedData.GetInt("Coins"));
            Assert.True(Cell("p001_hair_35").CheckItemLock());
            Assert.True(coins.watchAdGetCoinsPopupPurchase.gameObject.activeSelf);
            Assert.Empty(Engine.errors);
        }
        finally { Environment.SetEnvironmentVariable("GAME_CHANNEL", null); }
    }
}
