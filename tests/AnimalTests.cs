using System;
using System.Globalization;
using System.Linq;
using CalneNor;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class AnimalTests
{
    /// Saved progress: a grown animal of `type` with egg number `id`, standing at x, as World.LoadData reads it.
    static void Adult(string type, int id, float x = 0, int life = 3)
    {
        SavedData.SetInt(type, life);
        SavedData.SetInt(type + "Number", id);
        SavedData.SetString(type + "x", x.ToString("0.00", CultureInfo.InvariantCulture));
        SavedData.SetInt("animalId " + id + "_first_time_appear", 1);
        SavedData.SetInt("AnimalId", Math.Max(SavedData.GetInt("AnimalId"), id + 1));
        SavedData.SetInt("GamesUnlocked", 1);
        SavedData.SetInt("tutorialMode", 1);
    }

    static AnimalBehaviour Animal(string type) => World.instance.animals.First(a => a.animalData.type.ToString() == type);

    static BedBehaviour Bed => World.instance.bedBehaviours[0];

    static string Bubble(MindBubble bubble) => bubble.IsShowing() ? bubble.iconPlaceholder.sprite.name : "none";

    /// Runs frames until the condition holds, at most `seconds` of game time.
    static void Until(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds / 0.02f && !done(); i++) Engine.Frame();
        Assert.True(done(), "not within " + seconds + " s");
    }

    /// Saved progress: an egg of `type` with egg number `id` at x, not yet counting.
    static void Egg(string type, int id, float x)
    {
        SavedData.SetInt(type, (int)AnimalLifeTypes.Egg);
        SavedData.SetInt(type + "Number", id);
        SavedData.SetString(type + "x", x.ToString("0.00", CultureInfo.InvariantCulture));
        SavedData.SetInt("AnimalId", Math.Max(SavedData.GetInt("AnimalId"), id + 1));
    }

    /// Taps an object at its screen point (for one of several objects of the same name).
    static void Tap(Component c)
    {
        var at = Pointer.ScreenPointOf(c.gameObject);
        Play.Do(FormattableString.Invariant($"tap {at.x} {at.y}"), "wait 0.5");
    }

    static AnimalBabyBehaviour Baby(string type) => World.instance.babyAnimals.First(b => b.animalData.type.ToString() == type);

    /// How far the bath's foam has grown on the animal (0 to 2.5 s of its animation).
    static float Foam(ToyBath bath) => (float)typeof(ToyBath).GetField("bubbleTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(bath);

    [Fact]
    public void A_dragged_animal_is_thrown_lands_and_walks_and_one_dropped_on_a_toy_or_the_bed_goes_in()
    {
        Play.Launch();
        Adult("cat", 0);
        SavedData.SetInt("Item_Trampoline_claimed", 1);
        Play.EnterRoom();
        var cat = Animal("cat");

        Play.Do("drag Animal(Clone) 700 900");
        Assert.Equal(AnimalState.GetBackUp, cat.state);
        Assert.InRange(cat.rb.velocity.magnitude, 1f, cat.maxThrowVelocity + 0.01f);
        Play.Do("wait 4");
        Assert.Contains(cat.state, new[] { AnimalState.Walking, AnimalState.Waiting });
        Assert.True(cat.isGrounded);

        Play.Do("drag Animal(Clone) Trampoline", "wait 1");
        var trampoline = GameObject.Find("Trampoline").GetComponent<ToyBase>();
        Assert.Equal(AnimalState.InToy, cat.state);
        Assert.Same(cat, trampoline.animal);
        Until(() => trampoline.state == ToyState.Empty && cat.state != AnimalState.InToy, 15);

        Play.Do("drag Animal(Clone) Bed", "wait 2");
        Assert.Equal(AnimalState.InBed, cat.state);
        Assert.Equal(AnimalBedState.Equipped, cat.animalBedState);
        Assert.Same(cat, Bed.animals[0]);
        Assert.True(Bed.animalPositions[0].position == cat.transform.position);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Animals_go_to_a_touched_ball_wander_talk_when_they_meet_and_leave_trash_in_time()
    {
        Play.Launch();
        Adult("cat", 0, 0);
        Adult("puppy", 1, 5);
        SavedData.SetInt("Item_Ball_claimed", 1);
        Play.EnterRoom();
        var cat = Animal("cat");
        var puppy = Animal("puppy");

        // A touched ball draws the animals within 4 units of it for 5 s.
        Play.Do("tap Ball");
        var ball = World.instance.ball;
        Until(() => cat.interestedInBall, 1);
        Assert.True(Vector2.Distance(new Vector2(ball.transform.position.x, ball.transform.position.z), cat.destination) < 0.1f);
        Play.Do("wait 5");
        Assert.False(cat.interestedInBall);

        // Left alone it walks to points in the room and waits there, by turns (a walk can take a minute).
        bool walked = false, waited = false;
        for (int i = 0; i < 4500 && !(walked && waited); i++)
        {
            Engine.Frame();
            waited |= cat.state == AnimalState.Waiting;
            if (cat.state != AnimalState.Walking) continue;
            walked = true;
            Assert.InRange(cat.destination.x, -World.instance.roomWidthLeft + 2, World.instance.roomWidthRight - 2);
            Assert.InRange(cat.destination.y, 0.4f, 3);
        }
        Assert.True(walked && waited);


        // Walking toward each other on one line (angle 0), they meet halfway and hold a dialog, then walk on. They
        // start in stride (from rest an animal picks a new way while slower than 0.1 u/s) and far enough apart that
        // the 10 s in which an animal ignores others after a dialog have passed.
        cat.transform.position = new Vector3(-4.5f, 0, 1.5f);
        puppy.transform.position = new Vector3(4.5f, 0, 1.5f);
        cat.SetDestination(puppy.transform.position);
        puppy.SetDestination(cat.transform.position);
        cat.rb.velocity = Vector3.right * 0.3f;
        puppy.rb.velocity = Vector3.left * 0.3f;
        Until(() => cat.state == AnimalState.Talking, 30);
        Assert.Equal(AnimalState.Talking, puppy.state);
        Assert.NotNull(cat.dialog);
        cat.mindBubble.Show((int)MindBubbleState.AdultEat); // with a bubble up, a talking animal takes no toy or bed
        Assert.False(cat.CanInteract());
        Until(() => cat.state != AnimalState.Talking && puppy.state != AnimalState.Talking, 30);

        // Waiting with its trash timer (60-120 s here) run out, an animal leaves trash, which is saved.
        Until(() => World.instance.listTrash.list.Count > 0, 150);
        var trash = World.instance.listTrash.list[0];
        Assert.Contains(World.instance.gameParent.Cast<Transform>(), t => t.GetComponent<Touchable>()?.trashData == trash);
        Assert.Contains("\"type\":" + trash.type, SavedData.GetJSON("TrashList"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Meters_fall_offline_and_with_play_show_their_bubbles_and_a_tired_animal_walks_to_bed()
    {
        Play.Launch();
        Adult("cat", 0);
        SavedData.SetDouble("catHungerValue", 0.4);
        SavedData.SetString("LastTime", DateTime.Now.AddMinutes(-1500).ToString());
        Play.EnterRoom();
        var cat = Animal("cat");
        var ai = cat.GetAIComponent();
        // Offline a meter loses 1/3000 a minute: 1500 minutes take 0.5.
        Assert.Equal(0f, ai.GetHungerMeter());
        Assert.Equal(0.5f, ai.GetSleepMeter(), 3);
        Assert.Equal("BubbleAdultEat", Bubble(cat.mindBubble));
        // Awake it loses 1/60 a minute, counted every 5 s.
        Play.Do("wait 60");
        Assert.Equal(0.5f - 1 / 60f, ai.GetSleepMeter(), 3);
        Assert.Equal(ai.GetSleepMeter(), (float)SavedData.GetDouble("catSleepValue"), 5);

        Play.Launch();
        Adult("cat", 0);
        SavedData.SetDouble("catSleepValue", 0.001);
        Play.EnterRoom();
        cat = Animal("cat");
        Play.Do("wait 5");
        Assert.Equal(0f, cat.GetAIComponent().GetSleepMeter());
        Assert.Equal("BubbleSleepy", Bubble(cat.mindBubble));
        Until(() => cat.animalBedState == AnimalBedState.Equipped, 60);
        Assert.Same(cat, Bed.animals[0]);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Dragging_the_food_box_onto_an_adult_feeds_it()
    {
        Play.Launch();
        Adult("cat", 0);
        SavedData.SetDouble("catHungerValue", 0.1);
        Play.EnterRoom();
        var cat = Animal("cat");
        var box = World.instance.uiFoodBox;

        Play.Do("drag FoodBox Animal(Clone)");
        Assert.Equal(AnimalState.Eating, cat.state);
        Assert.Equal(0.5f, cat.GetAIComponent().GetHungerMeter(), 2);
        Assert.Equal("BubbleAdultEat", Bubble(cat.mindBubble));
        Play.Do("wait 1");
        Assert.Equal(ItemState.None, box.state);
        // The meal counts once: the meter stays where the feeding put it when the eating ends.
        Until(() => cat.state != AnimalState.Eating, 10);
        Assert.Equal(0.5f, cat.GetAIComponent().GetHungerMeter(), 2);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void An_egg_counts_down_the_video_skips_twenty_minutes_and_taps_then_crack_it_into_a_newborn()
    {
        Play.Launch();
        Adult("cat", 0);
        Egg("puppy", 1, 3);
        Play.EnterRoom();
        var egg = World.instance.babyAnimals.Single();
        // The second egg hatches in 300 s, counted from the saved start.
        var start = DateTime.Parse(SavedData.GetString("EggStart1"));
        Assert.Equal(300, (DateTime.Parse(SavedData.GetString("Egg1")) - start).TotalSeconds);
        Assert.Matches("(05:00|04:5[0-9])$", egg.timer.timerText.text);

        Play.Do("tap AnimalBaby(Clone)", "wait 0.5", "tap ButtonWatch", "wait 2");
        Assert.Equal(20, SavedData.GetDouble("EggSkipMinutes1"));
        Assert.Equal((int)AnimalBabyState.CanGrow, SavedData.GetInt("babyState1"));
        Assert.Null(GameObject.Find("PopupAdSkipEggHatching(Clone)"));
        // The hatch jumps play on their own track over the idle, which goes on.
        Assert.Contains("playing=egg_idle+egg_jump", Play.Do("show AnimalBaby(Clone)"));

        Play.Do("tap AnimalBaby(Clone)", "wait 0.6", "tap AnimalBaby(Clone)", "wait 0.6", "tap AnimalBaby(Clone)", "wait 0.5");
        Assert.Equal(3, SavedData.GetInt("tapToHatchCounter1"));
        Assert.Equal("Newborn", SavedData.GetString("babyType1"));
        Assert.Equal(1, SavedData.GetInt("puppy"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_milk_bottle_raises_the_first_newborn_and_a_tap_grows_it_into_an_adult_with_its_gifts()
    {
        Play.Launch();
        Play.EnterRoom();
        Play.Do("tap AnimalBaby(Clone)", "wait 0.6", "tap AnimalBaby(Clone)", "wait 0.6", "tap AnimalBaby(Clone)", "wait 4");
        var baby = World.instance.babyAnimals.Single();
        Assert.Equal("Newborn", SavedData.GetString("babyType0"));
        Assert.Equal(AnimalBabyStatus.Hungry, baby.status);
        Assert.True(World.instance.uiMilkBottle.img.enabled);

        Play.Do("drag MilkBottle AnimalBaby(Clone)");
        Assert.Equal(AnimalBabyStatus.Eat, baby.status);
        Assert.Equal(1, SavedData.GetInt("feedToGrowCounter0"));
        // A new player's first newborn (tutorial) needs one meal: 6 s eating, 2 s finishing, then it can grow.
        Play.Do("wait 8.5");
        Assert.Equal((int)AnimalBabyState.CanGrow, SavedData.GetInt("babyState0"));
        Assert.Equal("BubbleGrowup", Bubble(baby.mindBubble));

        Play.Do("tap AnimalBaby(Clone)", "wait 1");
        var cat = Animal("cat");
        Assert.Equal(AnimalLifeTypes.Adult, cat.animalData.lifeType);
        Assert.Empty(World.instance.babyAnimals);
        Assert.Equal(3, SavedData.GetInt("cat"));
        Assert.Equal(1, SavedData.GetInt("GamesUnlocked"));
        Assert.True(World.instance.TorvilorBox.activeSelf);
        Assert.Equal(1, SavedData.GetInt("Item_TorvilorBox_showed"));
        Assert.Equal(1, SavedData.GetInt("FirstGiftCoins"));
        // The first adult brings two toys in gift boxes (the first two room items) and the fairy's box; the first
        // growth brings a coins gift.
        Assert.Equal(new[] { "Ball", "Toilet" }, World.instance.listGifts.list.Where(g => g.type == (int)GiftboxType.ItemLevel).Select(g => g.giftName));
        Assert.Contains(World.instance.listGifts.list, g => g.type == (int)GiftboxType.Coins);
        Assert.False(World.instance.uiMilkBottle.img.enabled);
        // The grown adult keeps its meters under its own type, as the next launch reads them.
        Play.Do("wait 5");
        Assert.True(SavedData.HasKey("catHungerValue"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void A_saved_baby_animal_fed_three_times_grows_into_an_adult_when_tapped_under_its_grow_bubble()
    {
        Play.Launch();
        Adult("cat", 0, 0, (int)AnimalLifeTypes.Baby);
        SavedData.SetInt("babyFeedCounter0", 2);
        Play.EnterRoom();
        var cat = Animal("cat");
        Assert.Equal(0.8f, cat.transform.localScale.x, 3);

        Play.Do("drag FoodBox Animal(Clone)");
        Assert.Equal(AnimalState.Eating, cat.state);
        Assert.Equal(3, SavedData.GetInt("babyFeedCounter0"));
        Until(() => cat.state != AnimalState.Eating, 10);
        Assert.Equal("BubbleGrowup", Bubble(cat.mindBubble));

        Play.Do("tap Animal(Clone)", "wait 2.5");
        Assert.Equal(1f, cat.transform.localScale.x, 3);
        Assert.Equal(AnimalLifeTypes.Adult, cat.animalData.lifeType);
        Assert.Equal(3, SavedData.GetInt("cat"));
        Assert.Equal(1, SavedData.GetInt("GamesUnlocked"));
        Assert.Empty(Engine.errors);
    }

    // A baby whose hunger comes due while it plays in a toy shows no hunger bubble there.
    [Fact]
    public void A_baby_animal_in_a_toy_shows_no_hunger_bubble()
    {
        Play.Launch();
        Adult("cat", 0, 0, (int)AnimalLifeTypes.Baby);
        SavedData.SetInt("Item_Trampoline_claimed", 1);
        Play.EnterRoom();
        var cat = Animal("cat");
        Play.Do("drag Animal(Clone) Trampoline", "wait 1");
        Assert.Equal(AnimalState.InToy, cat.state);
        typeof(AnimalBehaviour).GetField("babyHungerTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(cat, 90f);
        Play.Do("wait 0.5");
        Assert.Equal("none", Bubble(cat.mindBubble));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void An_animal_dropped_on_the_bed_sleeps_for_the_seat_time_lies_there_again_after_a_restart_and_jumps_out_rested()
    {
        Play.Launch();
        Adult("cat", 0);
        SavedData.SetDouble("catSleepValue", 0.3);
        Play.EnterRoom();
        Play.Do("drag Animal(Clone) Bed", "wait 2");
        Assert.Equal(AnimalBedState.Equipped, Animal("cat").animalBedState);
        Assert.Equal(1, SavedData.GetInt("BedSeat0Active0"));
        Assert.Equal(0, SavedData.GetInt("BedSeat0Animal0"));
        // One animal in the room: 1 s rounds up to a 10 s seat.
        var start = DateTime.Parse(SavedData.GetString("BedSeatStart00"));
        Assert.Equal(10, (DateTime.Parse(SavedData.GetString("BedSeat00")) - start).TotalSeconds);
        Assert.True(Bed.timers[0].showing);
        Assert.False(Bed.hoverFeedback.canHover);

        // Restarted with the seat's end a few seconds ahead, the cat lies in its seat again.
        var end = DateTime.Now.AddSeconds(3);
        SavedData.SetString("BedSeat00", end.ToString());
        // The other seat's saved animal (9) is gone: that seat stays empty.
        SavedData.SetInt("BedSeat1Active0", 1);
        SavedData.SetInt("BedSeat1Animal0", 9);
        SavedData.SetString("BedSeat10", end.ToString());
        SavedData.SetString("BedSeatStart10", DateTime.Now.ToString());
        SavedData.Save();
        Play.Launch(Play.DataDir);
        Play.EnterRoom();
        var cat = Animal("cat");
        Assert.Equal(AnimalState.InBed, cat.state);
        Assert.Same(cat, Bed.animals[0]);
        Assert.True(Bed.animalPositions[0].position == cat.transform.position);
        Assert.True(Bed.timers[0].showing);
        Assert.False(Bed.timers[1].showing);

        while (DateTime.Now <= end) System.Threading.Thread.Sleep(50);
        Play.Do("wait 4");
        Assert.Contains(cat.state, new[] { AnimalState.Walking, AnimalState.Waiting });
        Assert.Same(World.instance.gameParent, cat.transform.parent);
        Assert.Null(Bed.animals[0]);
        Assert.Equal(0, SavedData.GetInt("BedSeat0Active0"));
        Assert.False(Bed.timers[0].showing);
        Assert.Equal(0.7f, cat.GetAIComponent().GetSleepMeter(), 2);
        Assert.Same(Bed.gameObject, cat.coolDownTimer.timerObject);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_toilet_door_opens_and_closes_on_a_tap_an_animal_dropped_on_it_uses_it_and_the_button_flushes()
    {
        Play.Launch();
        Adult("cat", 0, -6);
        SavedData.SetInt("Item_Toilet_claimed", 1);
        SavedData.SetDouble("catHungerValue", 0.9);
        Play.EnterRoom();
        var cat = Animal("cat");
        var toilet = ItemsDisplay.instance.GetToiletItem();
        Play.Do("drag 500 600 1500 600", "wait 1");

        Play.Do("tap Toilet", "wait 1");
        Assert.Equal(DoorStatus.Open, toilet.doorStatus);
        Assert.Equal(1, SavedData.GetInt("ToiletDoor"));
        Play.Do("tap Toilet", "wait 1");
        Assert.Equal(DoorStatus.Closed, toilet.doorStatus);
        Assert.Equal(0, SavedData.GetInt("ToiletDoor"));

        // Dropped on the toilet, the cat goes in behind the door, comes out 5 s later a meal lighter, and says so. It
        // stands at depth 1 (animals load at a depth up to 2), before the toilet's body, which stops one dragged behind it.
        var p = cat.transform.position;
        cat.transform.position = cat.rb.position = new Vector3(p.x, p.y, 1);
        Play.Do("drag Animal(Clone) Toilet", "wait 4");
        Assert.Equal(ToiletStatus.InUse, toilet.status);
        Assert.Equal(AnimalState.InToy, cat.state);
        Assert.Same(cat, toilet.animal);
        Assert.Equal(DoorStatus.Closed, toilet.doorStatus);
        Until(() => toilet.status == ToiletStatus.Ready, 15);
        Assert.Contains(cat.state, new[] { AnimalState.Walking, AnimalState.Waiting });
        Assert.Equal(0.5f, cat.GetAIComponent().GetHungerMeter(), 2);
        Assert.Equal("BubbleHappy", Bubble(cat.mindBubble));
        Play.Do("wait 2");
        Assert.Equal(DoorStatus.Closed, toilet.doorStatus);

        var water = toilet.waterSplashParticles[0];
        Play.Do("tap FlushButton");
        Assert.True(water.isPlaying);
        Play.Do("wait 3");
        Assert.False(water.isPlaying);
        Play.Do("tap FlushButton");
        Assert.True(water.isPlaying);

        // Dropped while the door still opens, the cat waits for it before the toilet counts as in use.
        Play.Do("tap Toilet", "drag Animal(Clone) Toilet");
        Assert.Equal(DoorStatus.Transition, toilet.doorStatus);
        Assert.Equal(ToiletStatus.UseStart, toilet.status);
        Until(() => toilet.animal == cat, 3);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void In_the_bath_the_sponge_lathers_the_animal_taps_make_it_happy_and_jump_and_the_shower_rinses_it()
    {
        Play.Launch();
        Adult("cat", 0, -17);
        SavedData.SetInt("Item_Bath_claimed", 1);
        SavedData.SetInt("Item_Slide_claimed", 1);
        Play.EnterRoom();
        var cat = Animal("cat");
        var bath = World.instance.toys.Select(t => t.GetComponent<ToyBath>()).First(t => t != null);
        Play.Do("drag 200 600 1700 600", "drag 500 600 1300 600", "wait 1");
        Play.Do("drag Animal(Clone) Bath", "wait 3");
        Assert.Equal(AnimalState.InToy, cat.state);
        Assert.Same(cat, bath.animal);
        Assert.True(bath.sponge.gameObject.activeSelf);

        Pointer.Press(Pointer.ScreenPointOf(bath.sponge.gameObject));
        // First over the slide next to the bath, which the sponge leaves alone.
        Pointer.Move(Pointer.ScreenPointOf(GameObject.Find("Slide")));
        Engine.RunSeconds(0.3f);
        Pointer.Move(Camera.main.WorldToScreenPoint(cat.transform.position + Vector3.up * 0.5f));
        Engine.RunSeconds(2);
        Pointer.Release();
        Play.Do("wait 0.5");
        Assert.Same(cat.transform, bath.sponge.skeleton.transform.parent);
        Assert.InRange(Foam(bath), 0.5f, 0.7f);

        // A tap runs the shower (the cat is happy where it sits), which rinses the foam off.
        var seat = bath.toySnapPosition.position;
        Play.Do("tap Bath", "wait 0.5");
        Assert.True(bath.showerParticles.isEmitting);
        Assert.True(seat == cat.transform.position);
        Play.Do("wait 3");
        Assert.Equal(0, Foam(bath));

        // The next tap: the cat jumps up out of the water and splashes back in.
        Play.Do("tap Bath", "wait 0.3");
        Assert.True(cat.transform.position.y > seat.y + 0.2f);
        Play.Do("wait 0.6");
        Assert.True(seat == cat.transform.position);
        Assert.True(bath.splashParticles[0].isPlaying);

        // Left alone it climbs out and tells how it liked it.
        Until(() => bath.animal == null, 15);
        Assert.Contains(cat.state, new[] { AnimalState.Walking, AnimalState.Waiting });
        Assert.False(bath.sponge.gameObject.activeSelf);
        Assert.Equal("BubbleHeart", Bubble(cat.mindBubble));
        Assert.Empty(Engine.errors);
    }

    // Every third meal ends in a poop.
    [Fact]
    public void Every_third_meal_ends_in_a_poop()
    {
        Play.Launch();
        Adult("cat", 0);
        Play.EnterRoom();
        var cat = Animal("cat");
        for (int meal = 1; meal <= 3; meal++)
        {
            Assert.Empty(World.instance.listTrash.list);
            Until(() => cat.AbleToEat(), 10);
            Play.Do("drag FoodBox Animal(Clone)");
            Assert.Equal(AnimalState.Eating, cat.state);
            Until(() => cat.state != AnimalState.Eating, 10);
        }
        Assert.Equal(0, World.instance.listTrash.list.Single().type);
        Assert.Empty(Engine.errors);
    }

    // Time spent in a mini-game counts as awake time (1/60 a minute); asleep in bed only the food meter falls.
    [Fact]
    public void Mini_game_time_counts_as_awake_time_and_asleep_only_the_food_meter_falls()
    {
        Play.Launch();
        Adult("cat", 0);
        SavedData.SetInt("catOfflineLoadHappened", 1);
        SavedData.SetInt("MiniGameTimePending", 1);
        SavedData.SetString("catMiniGameStart", DateTime.Now.AddMinutes(-30).ToString());
        Play.EnterRoom();
        var ai = Animal("cat").GetAIComponent();
        Assert.Equal(0.5f, ai.GetHungerMeter(), 2);
        Assert.Equal(0.5f, ai.GetSleepMeter(), 2);
        Assert.Equal(0, SavedData.GetInt("MiniGameTimePending"));

        Play.Do("drag Animal(Clone) Bed", "wait 2");
        Assert.Equal(AnimalState.InBed, Animal("cat").state);
        float food = ai.GetHungerMeter(), sleep = ai.GetSleepMeter();
        Play.Do("wait 30");
        Assert.Equal(food - 0.5f / 60, ai.GetHungerMeter(), 3);
        Assert.Equal(sleep, ai.GetSleepMeter());
        Assert.Empty(Engine.errors);
    }

    // When the toilet countdown runs out, the animal with the fullest food meter walks to the toilet and uses it.
    [Fact]
    public void When_the_toilet_countdown_runs_out_the_fullest_animal_walks_to_the_toilet()
    {
        Play.Launch();
        Adult("cat", 0, -7);
        Adult("puppy", 1, -5);
        SavedData.SetDouble("catHungerValue", 0);
        SavedData.SetDouble("puppyHungerValue", 0.9);
        SavedData.SetInt("Item_Toilet_claimed", 1);
        SavedData.SetDouble("ToiletTimeout", 1);
        Play.EnterRoom();
        var toilet = ItemsDisplay.instance.GetToiletItem();
        Until(() => toilet.status == ToiletStatus.InUse, 90);
        Assert.Same(Animal("puppy"), toilet.animal);
        Until(() => toilet.status == ToiletStatus.Ready, 20);
        Assert.Contains(Animal("puppy").state, new[] { AnimalState.Walking, AnimalState.Waiting });

        // Held over the toilet, the cat (its food meter empty, so the toilet doesn't grow) starts one hover, not one
        // every other frame.
        int starts = 0;
        toilet.hoverFeedback.OnHoverStart.AddListener(() => starts++);
        var cat = Animal("cat");
        World.instance.camMovement.MovePosition(toilet.transform.position.x - Camera.main.transform.position.x);
        cat.transform.position = new Vector3(toilet.transform.position.x + 3, 0, 0.5f);
        Pointer.Drag(Camera.main.WorldToScreenPoint(cat.transform.position + Vector3.up * 0.6f), Pointer.ScreenPointOf(toilet.gameObject), 10, 40);
        Engine.RunSeconds(1.2f);
        Assert.Equal(1, starts);
        Assert.Empty(Engine.errors);
    }

    // An egg that ran out while the game was closed hatches at load; with 67 minutes or more left the video
    // skips 30% of the rest (half with a double skip left); in A/B group D the popup also sells the egg, and the
    // unpaid answer leaves it counting.
    [Fact]
    public void A_saved_egg_past_its_end_hatches_at_load_a_long_wait_loses_30_percent_and_buying_the_egg_answers_unpaid()
    {
        Play.Launch();
        Adult("cat", 0, -6);
        Egg("puppy", 3, -2);
        SavedData.SetInt("EggHatching3", 1);
        SavedData.SetString("EggStart3", DateTime.Now.AddMinutes(-26).ToString());
        SavedData.SetString("Egg3", DateTime.Now.AddMinutes(-1).ToString());
        Egg("bunny", 6, 2);
        Egg("horse", 7, 4);
        Play.EnterRoom();
        Assert.Equal((int)AnimalBabyState.CanGrow, SavedData.GetInt("babyState3"));
        Assert.False(Baby("puppy").timer.showing);

        // The seventh egg hatches in 4800 s: the video takes 0.3 x 80 minutes.
        Tap(Baby("bunny"));
        Play.Do("tap ButtonWatch", "wait 2");
        Assert.InRange(SavedData.GetDouble("EggSkipMinutes6"), 23.9, 24);
        Assert.False(Baby("bunny").timer.IsDone());

        // An egg with a double skip left (the eighth, 7200 s) loses half of the rest instead.
        Baby("horse").doubleSkipTime = 1;
        Tap(Baby("horse"));
        Play.Do("tap ButtonWatch", "wait 2");
        Assert.InRange(SavedData.GetDouble("EggSkipMinutes7"), 59.9, 60);
        Assert.Equal(0, SavedData.GetInt("doubleSkip7", -1));

        var old = Environment.GetEnvironmentVariable("GAME_CHANNEL");
        Environment.SetEnvironmentVariable("GAME_CHANNEL", "TOUTIAO");
        try
        {
            PlayerPrefs.SetInt("Smolsies_ABConfVersion204", (int)DeerCSUtils.ABConfVersionType.DType);
            PlayerPrefs.Save();
            Play.Launch(Play.DataDir);
            Play.EnterRoom();
            Assert.InRange(Baby("bunny").timer.skipMinutes, 23.9, 24);
            Tap(Baby("bunny"));
            Assert.NotNull(GameObject.Find("PopupAdSkipEggHatchingPurchase(Clone)"));
            Play.Do("tap ButtonBuyOne", "wait 1");
            Assert.InRange(SavedData.GetDouble("EggSkipMinutes6"), 23.9, 24);
            Assert.False(Baby("bunny").timer.IsDone());
            Assert.Equal(0, SavedData.GetInt(StoreTemplate.Tem("Egg6").IapId));
        }
        finally { Environment.SetEnvironmentVariable("GAME_CHANNEL", old); }
        Assert.Empty(Engine.errors);
    }

    // After the tutorial a newborn eats (6 s), finishes (2 s) and sleeps (30 s here) between meals and takes the
    // bottle only while hungry; holding the bottle 0.5 s over its bubble feeds it too; after its last meal it can grow.
    [Fact]
    public void A_newborn_sleeps_between_meals_takes_the_bottle_only_when_hungry_and_can_grow_after_its_meals()
    {
        Play.Launch();
        Adult("cat", 0, -4);
        Egg("puppy", 1, 2);
        SavedData.SetInt("puppy", (int)AnimalLifeTypes.Newborn);
        SavedData.SetString("babyType1", "Newborn");
        SavedData.SetInt("babyState1", (int)AnimalBabyState.CanInteract);
        SavedData.SetInt("babyStatus1", (int)AnimalBabyStatus.Hungry);
        SavedData.SetInt("Tutorial_show_milk_bottle", 1);
        Play.EnterRoom();
        var baby = Baby("puppy");
        Assert.Equal("BubbleBabyEat", Bubble(baby.mindBubble));

        Play.Do("drag MilkBottle AnimalBaby(Clone)", "wait 8.5");
        Assert.Equal(AnimalBabyStatus.Sleep, baby.status);
        Play.Do("drag MilkBottle AnimalBaby(Clone)", "wait 1");
        Assert.Equal(AnimalBabyStatus.Sleep, baby.status);
        Assert.Equal(1, SavedData.GetInt("feedToGrowCounter1"));
        Play.Do("wait 29");
        Assert.Equal(AnimalBabyStatus.Hungry, baby.status);

        Pointer.Press(Pointer.ScreenPointOf(World.instance.uiMilkBottle.gameObject));
        Pointer.Move(Pointer.ScreenPointOf(baby.mindBubble.gameObject));
        Engine.RunSeconds(0.7f);
        Assert.Equal(AnimalBabyStatus.Eat, baby.status);
        Pointer.Release();
        Play.Do("wait 8.5");
        Assert.Equal(2, SavedData.GetInt("feedToGrowCounter1"));
        Assert.Equal((int)AnimalBabyState.CanGrow, SavedData.GetInt("babyState1"));
        Assert.Equal("BubbleGrowup", Bubble(baby.mindBubble));
        Assert.Empty(Engine.errors);
    }

    // The seat time is the square of the animal count, rounded up to the next 10 s; a seat that ran out while
    // the game was closed is freed at load, also after one whose animal is gone.
    [Fact]
    public void The_seat_time_grows_with_the_square_of_the_animals_and_a_seat_that_ran_out_offline_is_freed()
    {
        Play.Launch();
        string[] types = { "cat", "puppy", "bunny", "cow" };
        for (int i = 0; i < types.Length; i++) Adult(types[i], i, -3 + 2 * i);
        SavedData.SetInt("BedSeat0Active0", 1);
        SavedData.SetInt("BedSeat0Animal0", 9);
        SavedData.SetString("BedSeat00", DateTime.Now.AddSeconds(-5).ToString());
        SavedData.SetInt("BedSeat1Active0", 1);
        SavedData.SetInt("BedSeat1Animal0", 3);
        SavedData.SetString("BedSeat10", DateTime.Now.AddSeconds(-5).ToString());
        Play.EnterRoom();
        var cow = Animal("cow");
        Assert.NotEqual(AnimalState.InBed, cow.state);
        Assert.Equal(0, SavedData.GetInt("BedSeat1Active0"));
        Assert.Same(Bed.gameObject, cow.coolDownTimer.timerObject);

        // Four animals: 16 s rounds up to 20 s.
        Play.Do("drag Animal(Clone) Bed", "wait 2");
        var start = DateTime.Parse(SavedData.GetString("BedSeatStart00"));
        Assert.Equal(20, (DateTime.Parse(SavedData.GetString("BedSeat00")) - start).TotalSeconds);
        Assert.Empty(Engine.errors);
    }
}
