/*
 * Each test builds a save with an adult cat at a chosen x and some toys claimed, launches into the
 * room through the command line, and checks how one toy or item moves the animal and itself
 * through their states. Room writes the save after a fresh launch. DropOn brings the camera to a
 * toy and drags the animal onto it, using At to turn world points into the screen points the
 * commands take. Until advances single frames until a condition holds. Every test ends by
 * asserting that the engine logged no errors.
 */
using System.Linq;
using CalneNor;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ToyTests
{
    /// From a save with an adult cat at x and the given toys claimed, into the room (the seesaw adds a bunny).
    static AnimalBehaviour Room(float x, params string[] toys) => Room(x, toys.Contains("Seesaw") ? x + 1 : null, toys);

    /// The same, with an adult bunny at bunnyX when one is given.
    static AnimalBehaviour Room(float x, float? bunnyX, params string[] toys)
    {
        // The launch comes first: the save is written into the fresh data folder and engine it
        // creates, rather than into state that the launch would reset.
        Play.Launch();
        // The enum is stored as its int, under the key named after the animal.
        SavedData.SetInt("cat", (int)AnimalLifeTypes.Adult);
        // The invariant culture keeps a '.' decimal point whatever the machine's locale, so 12.2f
        // is saved as "12.2".
        SavedData.SetString("catx", x.ToString(System.Globalization.CultureInfo.InvariantCulture));
        SavedData.SetString("catz", "1");
        // A null bunnyX means no bunny. The one-float overload passes x + 1 only when Seesaw is
        // among the toys.
        if (bunnyX is float b)
        {
            SavedData.SetInt("bunny", (int)AnimalLifeTypes.Adult);
            SavedData.SetString("bunnyx", b.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        SavedData.SetInt("tutorialMode", 1);
        // A toy name becomes a key such as "Item_Trampoline_claimed".
        foreach (var t in toys) SavedData.SetInt("Item_" + t + "_claimed", 1);
        if (toys.Contains("ClothesRack"))
        {
            // The cat wears a hat made in the postcard game; the rack is owned.
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(Play.DataDir, "Hatcat.png"), new Texture2D(2, 2).EncodeToPNG());
            SavedData.SetInt("ClothesRackOwned", 1);
        }
        // The same steps as Play.EnterRoom, but with a 6 s wait after the tap instead of 1 s.
        Play.Do("wait 4", "tap ButtonPlay", "wait 6");
        // With two animals in the room, which one this returns is not fixed, so the two-animal
        // tests pick theirs by type from World.instance.animals.
        return Object.FindObjectOfType<AnimalBehaviour>();
    }

    /// Brings the camera to the toy and drops the animal (the first one if none is given) on it.
    static T DropOn<T>(string toy, AnimalBehaviour animal = null, float up = 0) where T : Component
    {
        var go = GameObject.Find(toy);
        // The argument is the x offset from the camera to the toy. With the toy at 24 and the
        // camera at 0, the camera moves by 24 and the toy's screen point lies on screen for the
        // drag.
        World.instance.camMovement.MovePosition(go.transform.position.x - Camera.main.transform.position.x);
        animal = animal ?? Object.FindObjectOfType<AnimalBehaviour>();
        // The press starts 0.6 above the animal's pivot, and the drop point is raised by `up` (1.1
        // for the clothes rack).
        Play.Do("wait 1", $"drag {At(animal.transform.position + Vector3.up * 0.6f)} {At(go.transform.position + Vector3.up * up)}");
        return go.GetComponent<T>();
    }

    /// A world point's screen point, as the command line takes it.
    static string At(Vector3 p)
    {
        var s = Camera.main.WorldToScreenPoint(p);
        // Coordinates are truncated, so (412.8, 300.2) becomes "412 300".
        return ((int)s.x) + " " + ((int)s.y);
    }

    /// Plays frame by frame until the condition holds (at most the given seconds); false if it never does.
    static bool Until(System.Func<bool> done, float seconds)
    {
        // Each check that fails advances one frame, for seconds × 50 iterations: 3 s allows 150
        // frames and 0.5 s allows 25.
        for (int i = 0; i < seconds * 50; i++) { if (done()) return true; Play.Do("frames 1"); }
        // A last check counts a condition that becomes true on the final frame.
        return done();
    }

    [Fact]
    public void An_animal_dropped_on_a_toy_plays_leaves_after_its_time_and_the_toy_cools_down()
    {
        var cat = Room(3, "Trampoline");
        var toy = DropOn<ToyBase>("Trampoline");
        Play.Do("wait 0.2");
        Assert.Equal(AnimalState.InToy, cat.state);
        Assert.Equal(ToyState.Equipping, toy.state);
        Play.Do("wait 2");
        Assert.Equal(ToyState.Equipped, toy.state);
        Assert.True(Until(() => toy.state == ToyState.Empty, 10));
        Assert.Equal(AnimalState.Walking, cat.state);
        // Right after the animal leaves, the cooldown for this toy is still running. Waiting 2.6 s
        // completes it.
        Assert.False(cat.coolDownTimer.IsCoolDownCompleteForObject(toy.gameObject));
        Play.Do("wait 2.6");
        Assert.True(cat.coolDownTimer.IsCoolDownCompleteForObject(toy.gameObject));
        Assert.Empty(Engine.errors);
    }

    // ToyBase's shared rules
    [Fact]
    public void A_ridden_toy_takes_no_second_animal_shows_a_tap_and_its_rider_does_not_come_back_before_the_cooldown()
    {
        Room(3, 1, "Trampoline");
        // The animals are picked by type, because FindObjectOfType would not say which one is
        // which.
        var cat = World.instance.animals.First(a => a.animalData.type == AnimalTypes.cat);
        var bunny = World.instance.animals.First(a => a.animalData.type == AnimalTypes.bunny);
        var toy = DropOn<ToyBase>("Trampoline", cat);
        Assert.Equal(AnimalState.InToy, cat.state);
        DropOn<ToyBase>("Trampoline", bunny);
        // The second drop is refused: the bunny is not in the toy, and the toy still holds the
        // cat.
        Assert.NotEqual(AnimalState.InToy, bunny.state);
        Assert.Same(cat, toy.animal);
        // The bunny is dragged to x −3 before the cat's ride is followed further.
        Play.Do($"drag {At(bunny.transform.position + Vector3.up * 0.6f)} {At(new Vector3(-3, 1, 1.5f))}");
        Assert.True(Until(() => toy.state == ToyState.Equipped, 3));
        Play.Do("tap Trampoline");
        // Tapping a ridden toy spawns ToyInteractFX.
        Assert.NotNull(GameObject.Find("ToyInteractFX(Clone)"));
        // Bumping into the toy it left, it doesn't get on while it cools down, and does after.
        Assert.True(Until(() => toy.state == ToyState.Empty, 10));
        // The point is 0.3 outside the collider's left edge. A toy at x 5 that is 2 wide gives x
        // 3.7, at z 1.5.
        var side = new Vector3(toy.transform.position.x - ((BoxCollider)toy.myCollider).size.x / 2 - 0.3f, 0, 1.5f);
        cat.transform.position = side;
        // Placed there during the cooldown, the cat does not board within 0.5 s. After 2 s more,
        // the same placement makes it board.
        Assert.False(Until(() => cat.state == AnimalState.InToy, 0.5f));
        Play.Do("wait 2");
        cat.transform.position = side;
        Assert.True(Until(() => cat.state == AnimalState.InToy, 0.5f));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_trampoline_bounces_the_animal_and_a_tap_queues_a_flip()
    {
        var cat = Room(3, "Trampoline");
        var toy = DropOn<ToyTrampoline>("Trampoline");
        Assert.True(Until(() => toy.state == ToyState.Equipped, 3));
        Play.Do("tap Animal(Clone)");
        // A flip shows as a z rotation more than 30° from upright. DeltaAngle handles the wrap, so
        // 340° counts as 20°.
        Assert.True(Until(() => Mathf.Abs(Mathf.DeltaAngle(cat.transform.eulerAngles.z, 0)) > 30, 2));
        Assert.True(Until(() => toy.state == ToyState.Empty, 10));
        Assert.Equal(AnimalState.Walking, cat.state);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Tapping_the_treadmill_animal_raises_the_speed_and_the_tap_at_top_speed_throws_it_off()
    {
        var cat = Room(-51, "Treadmill");
        var toy = DropOn<ToyTreadmill>("Treadmill");
        Assert.True(Until(() => toy.state == ToyState.Equipped, 3));
        // A dropped animal starts it at the first speed; three taps raise it to the top, the next throws the animal off.
        Assert.Equal(1, toy.clickCounter);
        for (int i = 1; i <= 3; i++) Play.Do("tap Animal(Clone)", "wait 0.3");
        Assert.Equal(4, toy.clickCounter);
        Assert.NotNull(GameObject.Find("TreadmillSmoke(Clone)"));
        Assert.Equal(ToyState.Equipped, toy.state);
        Play.Do("tap Animal(Clone)", "wait 0.2");
        Assert.Equal(ToyState.Empty, toy.state);
        // The thrown animal is under physics, and it returns to Walking within 10 s.
        Assert.Equal(AnimalState.PhysicsTakeOver, cat.state);
        Assert.True(Until(() => cat.state == AnimalState.Walking, 10));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Dragging_on_the_cannon_aims_it_and_the_release_shoots_the_animal()
    {
        var cat = Room(24, "Cannon");
        var toy = DropOn<ToyCannon>("Cannon");
        Assert.True(Until(() => toy.state == ToyState.Equipped, 3));
        // Six seconds later the cannon still holds the animal, so it waits for the player's drag.
        Play.Do("wait 6");
        Assert.Equal(ToyState.Equipped, toy.state);
        var from = cat.transform.position + Vector3.up * 0.6f;
        // A drag from the animal up and to the left, by (−4, 3), launches it with negative x and
        // positive y velocity.
        Play.Do($"drag {At(from)} {At(from + new Vector3(-4, 3, 0))}");
        Assert.Equal(AnimalState.MidAir, cat.state);
        Assert.True(cat.rb.velocity.x < -1 && cat.rb.velocity.y > 1);
        Play.Do("wait 0.1");
        Assert.Equal(ToyState.Empty, toy.state);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_ball_and_the_owl_are_thrown_and_the_ball_draws_the_animal_to_kick_it_for_five_seconds()
    {
        var cat = Room(0, "Ball", "Owl");
        var ball = Object.FindObjectOfType<ToyBall>();
        // A short throw towards the cat: the cat goes for the ball and kicks it up.
        Play.Do($"drag Ball {At(ball.transform.position + new Vector3(-0.8f, 0, 0))}");
        // The throw sets interestTimer above 4.5. The timer has to reach 0 within 5.5 s.
        Assert.True(ball.interestTimer > 4.5f);
        Assert.True(Until(() => cat.interestedInBall, 1));
        Assert.True(Until(() => ball.rb.velocity.y > 0.2f, 3));
        Assert.True(Until(() => ball.interestTimer <= 0, 5.5f));
        // Two more frames pass before checking that the cat lost interest once the timer ran out.
        Play.Do("frames 2");
        Assert.False(cat.interestedInBall);
        var owl = Object.FindObjectOfType<ToyOwl>();
        World.instance.camMovement.MovePosition(owl.transform.position.x - Camera.main.transform.position.x);
        // The owl is dragged 3 to the right and 2 up, and afterwards it must lie beyond x −12.
        Play.Do("wait 0.5", $"drag Owl {At(owl.transform.position + new Vector3(3, 2, 0))}", "wait 2");
        Assert.True(owl.transform.position.x > -12);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_plane_flies_a_dropped_animal_for_ten_seconds()
    {
        var cat = Room(12, "Plane");
        var toy = DropOn<ToyPlane>("Plane");
        Assert.True(Until(() => toy.state == ToyState.Equipped, 3));
        // The plane's note effect plays while it flies.
        Assert.True(toy.fxNote1.isPlaying);
        // The plane is still equipped at 9 s and empties within the next 4 s.
        Play.Do("wait 9");
        Assert.Equal(ToyState.Equipped, toy.state);
        Assert.True(Until(() => toy.state == ToyState.Empty, 4));
        Assert.Equal(AnimalState.Walking, cat.state);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_slide_takes_the_animal_down_to_the_ground_past_the_last_rider()
    {
        // The cat is at −14 and the bunny at −10.
        var cat = Room(-14, -10, "Slide");
        var toy = DropOn<ToySlide>("Slide");
        Assert.True(Until(() => toy.state == ToyState.Equipped, 3));
        Assert.True(Until(() => toy.state == ToyState.Empty, 4));
        Assert.Equal(AnimalState.Walking, cat.state);
        // A second rider slides down while the first is put back at the slide's foot.
        DropOn<ToySlide>("Slide", Object.FindObjectsOfType<AnimalBehaviour>().First(a => a != cat));
        Assert.True(Until(() => toy.state == ToyState.Equipped, 3));
        // The cat is dropped 2.5 to the right of the slide and 1 below it, while the bunny rides.
        Play.Do($"drop {At(cat.transform.position + Vector3.up * 0.6f)} {At(toy.transform.position + new Vector3(2.5f, -1, 0))}");
        Assert.True(Until(() => toy.state == ToyState.Empty, 3));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_ball_pit_fills_with_balls_and_a_tap_makes_the_animal_jump()
    {
        var cat = Room(-32, "BallPit");
        var toy = DropOn<ToyBallPit>("BallPit");
        Assert.True(Until(() => toy.state == ToyState.Equipped, 3));
        // Sixteen PitBall clones exist once the animal is in the pit.
        Assert.Equal(16, Object.FindObjectsOfType<Transform>().Count(t => t.name == "PitBall(Clone)"));
        Play.Do("wait 1.2");
        // The ball cover is gone 1.2 s after the animal equips.
        Assert.Null(GameObject.Find("BallCover"));
        Play.Do("wait 3");
        Play.Do("tap Animal(Clone)");
        // After the tap, the animal jumps above y 1.2 within 2 s.
        Assert.True(Until(() => cat.transform.position.y > 1.2f, 2));
        Play.Do("wait 3");
        Assert.Equal(ToyState.Equipped, toy.state);
        Assert.True(Until(() => toy.state == ToyState.Removing, 4));
        // A tap while it gets out doesn't make it jump at once when it comes back (it first walks 1-3 s).
        Play.Do("tap BallPit");
        Assert.True(Until(() => toy.state == ToyState.Empty, 1.2f));
        Assert.Equal(AnimalState.Walking, cat.state);
        // The 2.6 s wait is the same wait that completed the trampoline's cooldown in the first
        // test.
        Play.Do("wait 2.6");
        DropOn<ToyBallPit>("BallPit");
        Assert.True(Until(() => toy.state == ToyState.Equipped, 3));
        // For 0.9 s after re-equipping, the animal stays within 0.1 of the snap point, so the
        // earlier tap caused no jump.
        Assert.False(Until(() => cat.transform.position.y > toy.toySnapPosition.position.y + 0.1f, 0.9f));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_rocking_horse_rocks_for_five_seconds_and_a_tap_starts_them_again()
    {
        var cat = Room(18, "RockingHorse");
        var toy = DropOn<ToyRockingHorse>("RockingHorse");
        Assert.True(Until(() => toy.state == ToyState.Equipped, 3));
        Play.Do("wait 4", "tap Animal(Clone)", "wait 4");
        Assert.Equal(ToyState.Equipped, toy.state);
        Assert.True(Until(() => toy.state == ToyState.Empty, 3));
        Assert.Equal(AnimalState.Walking, cat.state);
        Assert.Empty(Engine.errors);
    }

    [Theory]
    [InlineData("Xylophone", -42, "Note5", "XylophoneNote5")]
    [InlineData("Drums", 33, "Note3", "DrumsNote3")]
    public void An_instrument_plays_the_tapped_notes_and_the_animal_leaves_five_seconds_after_the_last(string name, float x, string note, string clip)
    {
        var cat = Room(x, name);
        // The drums use the ToyXylophone component as well.
        var toy = DropOn<ToyXylophone>(name);
        Assert.True(Until(() => toy.state == ToyState.Equipped, 3));
        // While the instrument is equipped, a FakeAnimal object exists.
        Assert.NotNull(GameObject.Find("FakeAnimal"));
        Play.Do("wait 4", "tap " + note);
        // The clip name is the toy name plus the note, such as "DrumsNote3".
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying && a.clip != null && a.clip.name == clip);
        // Four seconds after the last note the toy is still equipped, and it empties within 4 s
        // more.
        Play.Do("wait 4");
        Assert.Equal(ToyState.Equipped, toy.state);
        Assert.True(Until(() => toy.state == ToyState.Empty, 4));
        Assert.Equal(AnimalState.Walking, cat.state);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_speaker_plays_its_easter_egg_tracks_on_the_tenth_and_hundredth_tap()
    {
        Room(0, "Speaker");
        var speaker = Object.FindObjectOfType<ItemSpeaker>();
        World.instance.camMovement.MovePosition(speaker.transform.position.x - Camera.main.transform.position.x);
        Play.Do("wait 0.5");
        var music = MusicController.instance.sourceMusic;
        for (int i = 1; i <= 9; i++) Play.Do("tap Speaker");
        // `?.` covers a music source that has no clip yet.
        Assert.NotEqual("BasketballOther1", music.clip?.name);
        // The tenth tap switches the music to the first track, and taps 11 to 100 switch it to the
        // second.
        Play.Do("tap Speaker");
        Assert.Equal("BasketballOther1", music.clip.name);
        Assert.True(music.isPlaying);
        for (int i = 11; i <= 100; i++) Play.Do("tap Speaker");
        // touchCount counts every tap, 100 here.
        Assert.Equal(100, speaker.touchCount);
        Assert.Equal("BasketballOther2", music.clip.name);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_box_dropped_on_a_walking_animal_rides_its_head_for_five_seconds_then_falls()
    {
        var cat = Room(12.2f, "ToyBox");
        var box = Object.FindObjectOfType<ToyBox>();
        World.instance.camMovement.MovePosition(box.transform.position.x - Camera.main.transform.position.x);
        // The box is dropped only once the cat is walking.
        Assert.True(Until(() => cat.state == AnimalState.Walking, 5));
        // The drop point is 0.3 behind the cat and 1.6 up, above its head.
        Play.Do($"drag ToyBox {At(new Vector3(cat.transform.position.x - 0.3f, 1.6f, 1.5f))}");
        // Riding means the box's animal is the cat and its body is kinematic.
        Assert.True(Until(() => box.animal == cat && box.rb.isKinematic, 2));
        Play.Do("wait 1");
        Assert.True(box.transform.position.y > cat.transform.position.y + 0.5f);
        Play.Do($"tap {At(box.transform.position)}");
        // Tapping the box makes the cat run, with runForce above moveForce.
        Assert.True(cat.runForce > cat.moveForce);
        // It falls off in one arc, at most its jump height (1) above the head it rode.
        float ride = box.transform.position.y, top = ride;
        // The loop runs 225 single frames, 4.5 s at the 50-a-second rate that Until uses, and
        // keeps the highest y the box reaches.
        for (int i = 0; i < 225; i++) { Play.Do("frames 1"); top = Mathf.Max(top, box.transform.position.y); }
        // The 1.1 allows 0.1 over the jump height of 1.
        Assert.InRange(top, ride, ride + 1.1f);
        Assert.False(box.rb.isKinematic);
        // After falling, the box is physical again, and the cat's cooldown for it has started.
        Assert.False(cat.coolDownTimer.IsCoolDownCompleteForObject(box.gameObject));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_skate_rides_five_cycles_a_tap_plays_a_trick_then_the_animal_gets_off()
    {
        var cat = Room(-26, "Skate");
        var toy = DropOn<ToySkate>("Skate");
        Assert.True(Until(() => toy.state == ToyState.Equipped, 3));
        // A tap picks a trick, which plays and resets the choice.
        Play.Do("tap Animal(Clone)");
        // A tap sets a non-zero trick, which returns to 0 within 2 s.
        Assert.NotEqual(0, toy.currentTrick);
        Assert.True(Until(() => toy.currentTrick == 0, 2));
        Play.Do("wait 6");
        Assert.Equal(ToyState.Equipped, toy.state);
        Assert.True(Until(() => toy.state == ToyState.Empty, 10));
        Assert.Equal(AnimalState.Walking, cat.state);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_seesaw_takes_two_animals_that_rock_and_leave()
    {
        Room(-42, "Seesaw");
        var cat = World.instance.animals.First(a => a.animalData.type == AnimalTypes.cat);
        var bunny = World.instance.animals.First(a => a.animalData.type == AnimalTypes.bunny);
        // The cat takes the left seat and the bunny takes the right.
        var left = DropOn<ToySeesawBase>("SeatLeft", cat);
        Assert.True(Until(() => left.state == ToyState.Equipped, 3));
        var right = DropOn<ToySeesawBase>("SeatRight", bunny);
        Assert.True(Until(() => right.state == ToyState.Equipped, 3));
        var pivot = left.seesaw.pivotTransform;
        // With both seated, the pivot tilts more than 5° from level within 3 s.
        Assert.True(Until(() => Mathf.Abs(Mathf.DeltaAngle(pivot.eulerAngles.z, 0)) > 5, 3));
        Assert.True(Until(() => left.state == ToyState.Empty && right.state == ToyState.Empty, 12));
        Assert.Equal(AnimalState.Walking, cat.state);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_swing_swings_for_five_seconds_and_a_tap_starts_them_again()
    {
        var cat = Room(30, "Swing");
        var toy = DropOn<ToySwing>("Swing");
        Assert.True(Until(() => toy.state == ToyState.Equipped, 3));
        // The seat swings on its hinge, and passing a side plays that side's sound.
        Assert.True(Until(() => Object.FindObjectsOfType<AudioSource>().Any(a => a.isPlaying && a.clip?.name == "ToySwingLeft"), 3));
        // The body's rotation is an angle in degrees, measured from level.
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(toy.rb.rotation, 0)) > 5);
        Play.Do("wait 4", "tap Animal(Clone)", "wait 4");
        Assert.Equal(ToyState.Equipped, toy.state);
        Assert.True(Until(() => toy.state == ToyState.Empty, 4));
        Assert.Equal(AnimalState.Walking, cat.state);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void The_clothes_rack_takes_the_hat_of_a_dropped_animal_and_pays_a_coin()
    {
        var cat = Room(-6.5f, "ClothesRack");
        Assert.NotNull(cat.hatMaterial);
        Assert.Null(GameObject.Find("CoinPickup"));
        // The drop point is 1.1 above the rack.
        var rack = DropOn<ToyClothesRack>("ClothesRack", up: 1.1f);
        // The drop takes the hat at once, and after 1 s the hat shows on the rack.
        Assert.Null(cat.hatMaterial);
        Assert.False(cat.hat.activeSelf);
        Play.Do("wait 1");
        Assert.True(rack.hat.gameObject.activeSelf);
        // 1.5 s later the hat is hidden again, a coin appears, and the saved hat image is deleted.
        Play.Do("wait 1.5");
        Assert.False(rack.hat.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("CoinPickup"));
        Assert.False(System.IO.File.Exists(System.IO.Path.Combine(Play.DataDir, "Hatcat.png")));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void An_animal_walking_into_the_plane_jumps_on_by_itself_for_five_seconds()
    {
        // The cat starts at 15.8 and is not dragged. It must equip the plane by itself within 8 s.
        var cat = Room(15.8f, "Plane");
        var toy = Object.FindObjectOfType<ToyPlane>();
        Assert.True(Until(() => toy.state == ToyState.Equipped, 8));
        Assert.Equal(EquipType.Auto, toy.equipType);
        // Auto equipping gives a 5 s ride, so the toy is still equipped at 4.5 s and empties
        // within 5 s more.
        Assert.Equal(5, toy.timeInToy);
        Assert.Equal(AnimalState.InToy, cat.state);
        Play.Do("wait 4.5");
        Assert.Equal(ToyState.Equipped, toy.state);
        Assert.True(Until(() => toy.state == ToyState.Empty, 5));
        Assert.Empty(Engine.errors);
    }
}
