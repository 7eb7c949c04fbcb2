/*
 * Exercises SavedData across launches: a first launch starts empty, typed setters write values,
 * and Save flushes them so a relaunch on the same data directory reads them back. Unsaved writes
 * are lost, and Clear brings back each getter's default. The last test checks that a rewarded
 * video's result reaches the key the game polls.
 */
using CalneNor;
using UnityEngine.StandIn;
using Xunit;

public class SavedDataTests
{
    [Fact]
    public void Values_outlive_a_restart_and_each_getter_honours_its_callers_default()
    {
        Play.Launch();
        Assert.True(SavedData.first_run);
        Assert.Equal(0, SavedData.GetInt("AnimalId"));
        Assert.Equal(1, SavedData.GetInt("AnimalId", 1));
        Assert.Null(SavedData.GetString("LastTime"));
        Assert.Equal("0/0/0", SavedData.GetString("LastSaveDate", "0/0/0"));
        Assert.False(SavedData.HasKey("tracked x"));
        SavedData.SetInt("AnimalId", 5);
        // 0.1 + 0.2 is not exactly 0.3 in binary, so the exact comparison after the relaunch shows
        // the double comes back without loss.
        SavedData.SetDouble("RewardCoin1x", 0.1 + 0.2);
        SavedData.SetJSON("GiftList", "{\"list\":[]}");
        Engine.RunSeconds(10);
        SavedData.Save();

        // Play.DataDir relaunches on the earlier launch's storage; the 10 s run before Save plus
        // the 5 s below give the 15 s total checked within 0.1 s.
        Play.Launch(Play.DataDir);
        Assert.False(SavedData.first_run);
        Assert.True(SavedData.HasKey("AnimalId"));
        Assert.Equal(5, SavedData.GetInt("AnimalId", 1));
        Assert.Equal(0.1 + 0.2, SavedData.GetDouble("RewardCoin1x"));
        Assert.Equal("{\"list\":[]}", SavedData.GetJSON("GiftList"));
        Engine.RunSeconds(5);
        Assert.InRange(SavedData.total_play_time, 14.9, 15.1);
    }

    [Fact]
    public void A_value_set_after_the_last_save_is_lost_and_clear_restores_the_defaults()
    {
        Play.Launch();
        SavedData.SetInt("Coins", 40);
        SavedData.Save();
        SavedData.SetInt("Coins", 90);
        Play.Launch(Play.DataDir);
        Assert.Equal(40, SavedData.GetInt("Coins"));
        SavedData.Clear();
        Assert.Equal(0, SavedData.GetInt("Coins"));
    }

    [Fact]
    public void The_rewarded_video_result_reaches_the_key_the_game_polls()
    {
        Play.Launch();
        var calneNor = CalneNor.CalneNor.instance;
        WJUtils.PlayGetFreeRewardVideo("purchase_live_Jumper", true);
        // Right after the call the key is still null or empty; the result arrives only once 1.5 s
        // of engine time have passed.
        Assert.Equal("", calneNor.currentGetFreeKey ?? "");
        Engine.RunSeconds(1.5f);
        Assert.Equal("purchase_live_Jumper", calneNor.currentGetFreeKey);
        Assert.True(WJUtils.IsGetFreeUnlocked("purchase_live_Jumper"));
    }
}
