/*
 * Tests the menu and the pet room through Play's scripted taps, drags, key presses and waits, then
 * checks scenes, objects, SavedData and Play.Log. Play.Log records native bridge and URL calls as
 * text lines that the tests match. Most tests call Launch, set saved values, then call EnterRoom.
 * A restart on the same data is Engine.Quit followed by Play.Launch(Play.DataDir), while a bare
 * Launch comes back without the values set before it. The environment variables GAME_LANGUAGE and
 * GAME_CHANNEL change what the menu shows, and each is cleared in a finally block so later tests
 * see the default.
 */
using System.Linq;
using CalneNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class RoomTests
{
    static void Launch() => Play.Launch();
    static void EnterRoom() => Play.EnterRoom();
    /// <summary>
    /// The log is read after actions to find the calls they made, with Contains or StartsWith.
    /// </summary>
    static System.Collections.Generic.List<string> log => Play.Log;

    /// Cracks the first egg, feeds the newborn once (tutorial) and taps it into an adult cat; its coin gift appears.
    static void GrowTheCat() => Play.Do("tap AnimalBaby(Clone)", "wait 0.6", "tap AnimalBaby(Clone)", "wait 0.6",
        "tap AnimalBaby(Clone)", "wait 5", "drag MilkBottle AnimalBaby(Clone)", "wait 9", "tap AnimalBaby(Clone)", "wait 3");

    /// <summary>
    /// Giftboxes without giftData are skipped. The types are sorted so that two calls, before and
    /// after a restart, compare equal whatever order the objects are found in.
    /// </summary>
    static byte[] Gifts() => Object.FindObjectsOfType<Giftbox>().Where(g => g.giftData != null).Select(g => (byte)g.type).OrderBy(t => t).ToArray();

    /// <summary>
    /// Only trash touchables that carry trashData count as pieces lying in the room.
    /// </summary>
    static Touchable[] Trash() => Object.FindObjectsOfType<Touchable>().Where(t => t.type == TouchableTypes.Trash && t.trashData != null).ToArray();

    [Fact]
    public void The_splash_fills_its_bar_and_loads_the_room_after_three_seconds()
    {
        Launch();
        Play.Do("wait 2.9");
        // At 2.9 s the bar is already full but the splash, build index 0, is still active; 0.2 s
        // later the room scene "Game" has loaded.
        Assert.Contains("fillAmount=1", Play.Do("show ProgressBar"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Play.Do("wait 0.2");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_new_player_gets_the_cat_egg_in_tutorial_mode()
    {
        Launch();
        EnterRoom();
        var egg = Object.FindObjectOfType<AnimalBabyBehaviour>();
        Assert.Equal(AnimalTypes.cat, egg.animalData.type);
        Assert.Equal(AnimalLifeTypes.Egg, egg.animalData.lifeType);
        Assert.True(World.tutorialMode);
        Assert.True(World.instance.uiGame.activeSelf);
        Assert.False(World.instance.uiMenu.activeSelf);
        // The default of -1 tells an unset key apart from the number 0 given to the first egg.
        Assert.Equal(0, SavedData.GetInt("catNumber", -1));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_returning_player_gets_no_new_egg_and_no_tutorial()
    {
        Launch();
        SavedData.SetInt("cat", (int)AnimalLifeTypes.Adult);
        SavedData.SetInt("tutorialMode", 1);
        EnterRoom();
        // With an adult cat and tutorialMode 1 saved, the room spawns no egg, holds one animal,
        // and the tutorial is off.
        Assert.Null(Object.FindObjectOfType<AnimalBabyBehaviour>());
        Assert.Single(World.instance.animals);
        Assert.False(World.tutorialMode);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Starting_again_restores_the_cat_coins_trash_and_gift_and_an_hour_away_makes_trash_up_to_the_cap()
    {
        Launch();
        EnterRoom();
        GrowTheCat();
        // The cat drops trash now and then; the player picks up one piece (a coin) and leaves the rest.
        for (int i = 0; i < 60 && Trash().Length < 2; i++) Play.Do("wait 10");
        Play.Do("tap " + Trash()[0].name, "wait 1");
        int trash = Trash().Length;
        Assert.Equal(1, SavedData.GetInt("Coins"));
        var gifts = Gifts();
        Assert.Contains((byte)GiftboxType.Coins, gifts);
        float food = Object.FindObjectOfType<AnimalAI>().GetHungerMeter();
        Assert.InRange(food, 0.5f, 0.99f);

        Engine.Quit();
        // LastTime is rewritten an hour back after the quit, and PlayerPrefs.Save writes it to
        // disk before the relaunch reads the same data directory.
        SavedData.SetString("LastTime", System.DateTime.Now.AddHours(-1).ToString());
        PlayerPrefs.Save();
        Play.Launch(Play.DataDir);
        EnterRoom();
        var cat = Object.FindObjectOfType<AnimalBehaviour>();
        Assert.Equal(AnimalTypes.cat, cat.animalData.type);
        Assert.Equal(AnimalLifeTypes.Adult, cat.animalData.lifeType);
        Assert.Equal("1", World.coinsBar.text.text);
        // The hunger meter goes on from where it was, less an hour away (1/50 an hour).
        Assert.Equal(food - 0.02f, cat.GetComponent<AnimalAI>().GetHungerMeter(), 2);
        Assert.Equal(gifts, Gifts());
        // One animal away an hour: floor(3600 / 300) new pieces, up to 5 with what lay there.
        Assert.InRange(trash, 1, 4);
        Assert.Equal(5, Trash().Length);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Offline_trash_is_a_piece_per_animal_per_five_minutes_less_what_lies_there_up_to_a_cap_by_animals()
    {
        // (adults, minutes away, pieces lying) -> pieces after the start
        Assert.Equal(1, TrashAfterAway(1, 4, 1));
        Assert.Equal(4, TrashAfterAway(2, 11, 1));
        Assert.Equal(8, TrashAfterAway(2, 60, 0));
        Assert.Equal(10, TrashAfterAway(3, 60, 6));
    }

    static int TrashAfterAway(int adults, int minutes, int lying)
    {
        Launch();
        // Adults are taken in this fixed order. Each gets its type-named key set to Adult and its
        // Number key set to its index, and AnimalId is set to the count.
        foreach (var (type, i) in new[] { AnimalTypes.cat, AnimalTypes.puppy, AnimalTypes.elephant }.Take(adults).Select((t, i) => (t, i)))
        {
            SavedData.SetInt(type.ToString(), (int)AnimalLifeTypes.Adult);
            SavedData.SetInt(type + "Number", i);
        }
        SavedData.SetInt("AnimalId", adults);
        var list = new TrashList();
        for (int i = 0; i < lying; i++) list.list.Add(new TrashData(i, 1, 1, 1));
        // The lying pieces go in as a JSON TrashList before the room is entered, so they are
        // present when the offline trash is worked out.
        SavedData.SetJSON("TrashList", JsonUtility.ToJson(list));
        SavedData.SetString("LastTime", System.DateTime.Now.AddMinutes(-minutes).ToString());
        EnterRoom();
        Assert.Empty(Engine.errors);
        return Trash().Length;
    }

    [Fact]
    public void The_camera_follows_a_floor_drag_and_the_arrows_within_the_room()
    {
        Launch();
        SavedData.SetInt("ClothesRackOwned", 1); // the rack at x -8 makes the room 4 units wider than the screen
        EnterRoom();
        var cam = Camera.main.transform;
        // half is half the view's width in world units, the distance the camera keeps from either
        // room end.
        float half = Camera.main.orthographicSize * Camera.main.aspect;
        Assert.Equal(0f, cam.position.x);
        // A finger moved 240 px (2 units) right on the floor pulls the room with it: the camera goes 2 units left.
        Play.Do("drag 700 300 940 300");
        // A 240 px drag moves the camera 2 units, so 120 px make one unit, and the camera moves
        // opposite to the finger.
        Assert.Equal(-2f, cam.position.x, 2);
        Play.Do("drag 700 300 1180 300");
        // A 480 px drag would move 4 more units, but the camera stops where the view's left edge
        // meets the room's left end.
        Assert.Equal(-World.instance.roomWidthLeft + half, cam.position.x, 2);
        // Holding the right arrow scrolls at 8 units a second, up to the room's right end.
        Play.Do("drag NavRight NavRight");
        // From the left end near x -4, one arrow hold moves between 1.5 and 2 units.
        Assert.InRange(cam.position.x, -4 + 1.5f, -4 + 2f);
        Play.Do("drag NavRight NavRight", "drag NavRight NavRight");
        // Two more holds reach the right end, where the camera stops at roomWidthRight minus half.
        Assert.Equal(World.instance.roomWidthRight - half, cam.position.x, 2);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_back_key_calls_the_native_exit_and_leaving_the_room_saves_and_shows_the_menu()
    {
        Launch();
        EnterRoom();
        Play.Do("key Escape");
        // The back key makes a single native call, logged with its argument.
        Assert.Contains("WJUtils.CallAction_Void 16 \"\"", log);
        // One tap cracks the egg once before leaving, and the egg is destroyed with the room.
        Play.Do("tap AnimalBaby(Clone)", "tap ButtonBack", "wait 2");
        Assert.True(World.instance.uiMenu.activeSelf);
        Assert.False(World.inGame);
        Assert.Null(Object.FindObjectOfType<AnimalBabyBehaviour>());
        Assert.Empty(Engine.errors);
        // Started again without quitting: the egg's first crack was saved on leaving.
        Play.Launch(Play.DataDir);
        Assert.Equal(1, SavedData.GetInt("tapToHatchCounter0"));
    }

    [Fact]
    public void The_egg_hint_plays_between_13_and_16_seconds_after_the_egg_appears()
    {
        Launch();
        EnterRoom(); // the egg appeared 0.6 s ago
        // The egg appeared 0.6 s before this point, so the hint is still off at 12.5 s and is
        // shown at 16.1 s.
        Play.Do("wait 11.9");
        Assert.Equal(HintManState.None, HintManager.instance.state);
        Play.Do("wait 3.6");
        Assert.Equal(HintManState.Show, HintManager.instance.state);
        Assert.Contains("Animator state=\"HintTap\"", Play.Do("show Hint"));
        // Four seconds later the hint has finished and the state is back to None.
        Play.Do("wait 4");
        Assert.Equal(HintManState.None, HintManager.instance.state);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void An_egg_off_screen_gets_no_hint_and_waits_its_interval_again()
    {
        Launch();
        SavedData.SetInt("puppy", (int)AnimalLifeTypes.Egg);
        // At x 12 the puppy egg is outside the view, which spans -8 to 8.
        SavedData.SetString("puppyx", "12"); // the camera sees x -8 to 8
        EnterRoom();
        var hint = Object.FindObjectOfType<Hint>();
        Play.Do("wait 16");
        Assert.Equal(HintManState.None, HintManager.instance.state);
        // A timer between 0 and 4 after 16 s means it restarted when the hint was skipped.
        Assert.InRange(hint.repeatIntervalTimer, 0, 4); // without the reset it would be past 11
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Quitting_with_an_egg_counting_schedules_egg_is_ready_for_the_time_left()
    {
        Launch();
        SavedData.SetInt("cat", (int)AnimalLifeTypes.Adult);
        // The second egg counts 300 s, so after 10 s in the room the scheduled delay falls between
        // 280 and 300 s.
        SavedData.SetInt("puppy", (int)AnimalLifeTypes.Egg); // the second egg: 300 s
        SavedData.SetInt("puppyNumber", 1);
        SavedData.SetInt("AnimalId", 2);
        EnterRoom();
        Play.Do("wait 10");
        Engine.Quit();
        // Quitting schedules exactly one local notification, read here as delay, title and
        // message.
        var (delay, title, message) = Assert.Single(LocalNotification.Scheduled);
        Assert.Equal("Egg is ready!", message);
        Assert.InRange(delay.TotalSeconds, 280, 300);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_notification_is_for_the_egg_that_hatches_first_and_none_goes_out_without_a_counting_egg()
    {
        Launch();
        SavedData.SetInt("cat", (int)AnimalLifeTypes.Adult);
        SavedData.SetInt("elephant", (int)AnimalLifeTypes.Egg); // third egg: 600 s, listed first
        SavedData.SetInt("elephantNumber", 2);
        SavedData.SetInt("puppy", (int)AnimalLifeTypes.Egg);    // second egg: 300 s
        SavedData.SetInt("puppyNumber", 1);
        SavedData.SetInt("AnimalId", 3);
        EnterRoom();
        Engine.Quit();
        // The one notification is for the 300 s puppy egg, not the elephant egg that is listed
        // first, so the earliest hatch is chosen.
        Assert.InRange(Assert.Single(LocalNotification.Scheduled).delay.TotalSeconds, 290, 300);

        Launch();
        // After a bare Launch only the first egg exists, and it hatches at once, so quitting
        // schedules nothing.
        EnterRoom(); // the first egg hatches at once
        Engine.Quit();
        Assert.Empty(LocalNotification.Scheduled);
    }

    [Fact]
    public void The_npc_comes_from_its_box_stays_where_dragged_opens_its_scene_and_draws_the_camera_back_to_it()
    {
        Launch();
        SavedData.SetInt("cat", (int)AnimalLifeTypes.Adult); // an adult: the NPC's box shows
        SavedData.SetInt("ClothesRackOwned", 1);               // a room wider than the screen
        EnterRoom();
        Assert.False(World.instance.npc.activeSelf);
        Play.Do("tap TorvilorBox", "wait 2");
        Assert.True(World.instance.npc.activeSelf);
        // The box's coins land at the NPC's feet: pick them up first.
        foreach (var coin in Object.FindObjectsOfType<CoinReward>())
        {
            var at = Pointer.ScreenPointOf(coin.gameObject);
            // Only coins whose screen point has a positive y are tapped.
            if (at.y > 0) Play.Do($"tap {at.x} {at.y}");
        }
        Play.Do("drag fenrefen_m 360 240");
        float x = World.instance.npc.transform.position.x;
        // Dropping the NPC at screen point (360, 240) puts it at x -5, and that x is saved to
        // PlayerPrefs.
        Assert.Equal(-5f, x, 2);
        Assert.Equal(x, PlayerPrefs.GetFloat("Npc_Torvilor_Pos_X"));

        Play.Do("tap fenrefen_m", "wait 1");
        Assert.Equal("Torvilor", SceneManager.GetActiveScene().name);
        Play.Do("wait 3", "tap p001_tail_5", "tap next", "wait 5");
        // Taps inside the NPC's scene lead back to "Game". The NPC comes back at its saved x and
        // the camera at the room's left end, the nearest view to that x.
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(x, World.instance.npc.transform.position.x);
        var cam = Camera.main;
        Assert.Equal(-World.instance.roomWidthLeft + cam.orthographicSize * cam.aspect, cam.transform.position.x, 2);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void In_the_games_list_a_game_without_its_adult_shakes_and_one_with_it_starts()
    {
        Launch();
        SavedData.SetInt("cat", (int)AnimalLifeTypes.Adult); // Jumper's animal; Basketball wants a puppy
        SavedData.SetInt("GamesUnlocked", 1);
        EnterRoom();
        Play.Do("tap ButtonGames", "wait 1", "tap GameBasketball", "frames 5");
        // After 5 frames the locked game's scale is not one, which shows it is shaking, and its
        // lock is shown.
        Assert.NotEqual(Vector3.one, GameObject.Find("GameBasketball").transform.localScale);
        Assert.True(GameObject.Find("GameBasketball").GetComponent<GameListGame>().gameLock.activeSelf);
        Play.Do("wait 1", "tap GameJumper", "wait 2");
        // The unlocked game loads its scene and marks Jumper_isPlayed.
        Assert.Equal("Jumper", SceneManager.GetActiveScene().name);
        Assert.Equal(1, SavedData.GetInt("Jumper_isPlayed"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void For_parents_opens_the_bridges_parent_dialog_with_the_apps_id_and_page()
    {
        Launch();
        // The 4-second wait passes the splash so the menu buttons exist; the parent dialog is
        // logged with the app id and the page.
        Play.Do("wait 4", "tap ButtonParents");
        Assert.Contains("WJUtils.ShowForParentDialog com.example.app.smolsiesmycutepethouse.free https://www.publisher.example/", log);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_privacy_popup_opens_its_page_in_the_players_language_and_closes()
    {
        Launch();
        Play.Do("wait 4", "tap ButtonPrivacy", "wait 1", "tap ButtonPrivacyLink");
        Assert.Contains("WJUtils.OpenURL https://www.publisher.example/privacy_policy.html", log);
        // With the language variable set to Chinese, the same link opens the _zh page.
        System.Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Chinese");
        try { Play.Do("tap ButtonPrivacyLink"); }
        finally { System.Environment.SetEnvironmentVariable("GAME_LANGUAGE", null); }
        Assert.Contains("WJUtils.OpenURL https://www.publisher.example/privacy_policy_zh.html", log);
        Play.Do("tap ButtonPrivacyOk", "wait 1");
        Assert.Null(GameObject.Find("PrivacyPolicyPopup"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Music_and_sounds_turned_off_mute_the_mixer_and_stay_off_after_a_restart()
    {
        Launch();
        Play.Do("wait 6");
        Assert.True(MusicController.instance.sourceMusic.isPlaying); // the 1 s theme loops
        // Music is tapped off once, while sounds are tapped twice and end on.
        Play.Do("tap ToggleMusic", "tap ToggleSFX", "tap ToggleSFX");
        // The mixer holds -80 for music and 0 for sounds, and Music 0 is saved.
        Assert.Equal((-80f, 0f), Mixer());
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Engine.Quit();
        Play.Launch(Play.DataDir);
        Play.Do("wait 4");
        Assert.False(World.instance.toggleMusic.isOn);
        // After the restart the toggles and the mixer read back the saved choices.
        Assert.True(World.instance.toggleSFX.isOn);
        Assert.Equal(-80f, Mixer().music);
        Assert.Empty(Engine.errors);
    }

    static (float music, float sfx) Mixer()
    {
        // Reads the two exposed mixer parameters by name.
        World.instance.mixer.GetFloat("MusicVolume", out float music);
        World.instance.mixer.GetFloat("SFXVolume", out float sfx);
        return (music, sfx);
    }

    [Fact]
    public void Rating_gives_30_coins_once_and_youtube_opens_the_channel()
    {
        Launch();
        Play.Do("wait 4", "tap ButtonYoutube");
        Assert.Contains("Application.OpenURL https://www.youtube.com/c/ExampleStudioChannel", log);
        EnterRoom();
        // Rating opens the store page and pays 30 coins. The button is removed afterwards, so it
        // can pay only once.
        Play.Do("tap FiveStarRate", "wait 2");
        Assert.Contains("Application.OpenURL market://details?id=com.example.app.smolsiesmycutepethouse.free", log);
        Assert.Equal(30, SavedData.GetInt("Coins"));
        Assert.Null(GameObject.Find("FiveStarRate"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_channel_picks_the_menu_buttons_oppo_more_exciting_vivo_contact_us_huawei_no_health_notice()
    {
        // Sets the channel variable, launches, waits past the splash, runs the taps, and returns
        // the names of the three menu objects that exist, comma-joined in a fixed order.
        string Channel(string channel, params string[] taps)
        {
            System.Environment.SetEnvironmentVariable("GAME_CHANNEL", channel);
            try
            {
                Launch();
                Play.Do("wait 4");
                Play.Do(taps);
                return string.Join(",", new[] { "ButtonMoreExciting", "ButtonContactUs", "HealthNotice" }.Where(n => GameObject.Find(n) != null));
            }
            finally { System.Environment.SetEnvironmentVariable("GAME_CHANNEL", null); }
        }
        // With no channel set, only the health notice shows.
        Assert.Equal("HealthNotice", Channel(null));
        // One channel adds the contact button, and tapping it logs a message box.
        Assert.Equal("ButtonContactUs,HealthNotice", Channel("VIVO", "tap ButtonContactUs"));
        Assert.Contains(log, l => l.StartsWith("WJUtils.ShowMessageBox "));
        // Another channel shows none of the three objects.
        Assert.Equal("", Channel("HUAWEI"));
        // With a third channel, after Play only the more-exciting button is found, and its tap
        // logs a native call.
        Assert.Equal("ButtonMoreExciting", Channel("OPPO", "tap ButtonPlay", "wait 1")); // in the room
        Play.Do("tap ButtonMoreExciting");
        Assert.Contains("WJUtils.CallAction_Void 7000 \"\"", log);
    }

    [Fact]
    public void An_empty_password_opens_debug_mode_whose_console_pages_open_and_close()
    {
        Launch();
        // An empty password passes: the field is hidden and the debug tools open.
        Play.Do("wait 4", "tap ButtonDebugCheck");
        Assert.Null(GameObject.Find("DebugPass"));
        Play.Do("tap ButtonConsoleAds");
        Assert.NotNull(GameObject.Find("DebugConsole_ContentAds"));
        // Each console tab replaces the content of the last one, and minimize hides it.
        Play.Do("tap ButtonConsoleLogs");
        Assert.Null(GameObject.Find("DebugConsole_ContentAds"));
        Play.Do("tap ButtonConsoleAds", "tap ButtonConsoleMinimize");
        Assert.Null(GameObject.Find("DebugConsole_ContentAds"));
        Play.Do("tap ButtonDebugClose");
        Assert.Null(GameObject.Find("DebugTools"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_wrong_password_hides_the_field_and_keeps_debug_mode_shut()
    {
        Launch();
        Play.Do("wait 4");
        // A wrong password also hides the field but leaves the debug tools closed.
        World.instance.debugPass.text = "1234";
        Play.Do("tap ButtonDebugCheck");
        Assert.Null(GameObject.Find("DebugPass"));
        Assert.Null(GameObject.Find("DebugTools"));
    }
}
