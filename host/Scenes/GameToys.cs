// Scene 1, Game, the toys part: the room items a player claims (ItemsDisplay.roomItems, shown when
// "Item_<name>_claimed" is 1): the toys animals ride, the toilet and the bath, the ball, the owl and the toy box
// (World.toys holds these), and the speaker, with the parts their scripts drive. The toys stand on the room's floor
// (y = 0) at the back of the room (z = 3); the ball, the owl and the box lie in front (z = 1.5).
using System.Linq;
using Spine.Unity;
using UnityEngine;
using B = global::Build;

public static partial class SceneBuilders
{
    static partial class Game
    {
        static partial void Toys() => GameToys.Build();

        static class GameToys
        {
            /// Layer 2 ("Ignore Raycast"): taps and drops (Physics2D's default queries) pass through helper colliders.
            const int IgnoreRaycast = 2;

            public static void Build()
            {
                // Gifts unlock them in this order (GetNextItemInLine). Along the room they stand 6 apart, clear of
                // the bed (x -5) and the clothes rack (x -8); the treadmill leftmost, as it throws its rider to the
                // left; the ball, the owl and the box between the others.
                Item(Ball("Ball", 2, 1.5f));
                Item(Toilet(-11));
                Item(Trampoline(5));
                Item(Slide(-16));
                Item(Plane(14));
                Item(Bath(-22));
                Item(Treadmill(-53));
                Item(Skate(-28));
                Item(RockingHorse(20));
                Item(BallPit(-34));
                Item(Cannon(26));
                Item(Seesaw(-40.5f));
                Item(Swing(32));
                Item(Xylophone<ToyXylophone>("Xylophone", -47, ToyType.Xylophone, 5));
                Item(Xylophone<ToyDrums>("Drums", 38, ToyType.Drums, 3));
                Item(Owl(-13, 1.5f));
                Item(Box(11.2f, 1.5f));
                Item(Speaker(-58));
                // The legacy list ItemSystemMigrator reads ("SortedItemUnlocked<i>"): the same items in the same order.
                itemsDisplay.sortedObjects = itemsDisplay.roomItems.Select(r => r.item).ToArray();
            }

            static void Item(GameObject go)
            {
                itemsDisplay.roomItems.Add(new RoomItem { name = go.name, item = go });
                if (go.GetComponent<ItemSpeaker>() == null) world.toys.Add(go);
            }

            // ----- shared shapes -----

            /// A 2D collider that taps, drops and hovers find. A trigger: an animal sliding on 2D physics does not
            /// rest on it.
            static BoxCollider2D Rect(GameObject go, float width, float height)
            {
                var c = go.AddComponent<BoxCollider2D>();
                c.size = new Vector2(width, height);
                c.isTrigger = true;
                return c;
            }

            /// A collider that only detects: a trigger on layer 2, so that no tap or drop lands on it.
            static T Sensor<T>(string name, Transform parent, Vector3 at) where T : Collider2D
            {
                var go = B.Go(name, parent, at);
                go.layer = IgnoreRaycast;
                var c = go.AddComponent<T>();
                c.isTrigger = true;
                return c;
            }

            static ParticleSystem Particles(string name, Transform parent, Vector3 at, bool loop, float duration = 1)
            {
                var ps = B.Go<ParticleSystem>(name, parent, at);
                var main = ps.main;
                main.loop = loop;
                main.duration = duration;
                main.startLifetime = 0.5f; // a plain value: particles live half a second
                main.playOnAwake = false;
                return ps;
            }

            /// A skeleton with its animations and durations (seconds).
            static SkeletonAnimation Skeleton(string name, Transform parent, params (string name, float duration)[] animations)
            {
                var data = ScriptableObject.CreateInstance<SkeletonDataAsset>();
                data.name = name;
                foreach (var (anim, duration) in animations)
                    data.animations.Add(new SkeletonDataAsset.AnimationInfo { name = anim, duration = duration });
                var spine = B.Go<SkeletonAnimation>(name, parent);
                spine.skeletonDataAsset = data;
                return spine;
            }

            static AnimationReferenceAsset Ref(SkeletonAnimation spine, string animation)
            {
                var r = ScriptableObject.CreateInstance<AnimationReferenceAsset>();
                r.name = r.animationName = animation;
                r.skeletonDataAsset = spine.skeletonDataAsset;
                return r;
            }

            static AnimationClip Clip(string name, float length, bool loop = false, params (float time, string function, int arg)[] events)
            {
                var clip = B.Asset<AnimationClip>(name);
                clip.length = length;
                clip.isLooping = loop;
                foreach (var (time, function, arg) in events)
                    clip.AddEvent(new AnimationEvent { time = time, functionName = function, intParameter = arg });
                return clip;
            }

            /// An Animator whose first state is the one it enters when enabled.
            static Animator Animate(GameObject go, params AnimationClip[] states)
            {
                var animator = go.AddComponent<Animator>();
                animator.states.AddRange(states);
                return animator;
            }

            /// What hovers and drops meet: a child collider with Collideable and HoverFeedback (scaling `look`).
            /// ToyBase turns its collider off while an animal uses the toy.
            static HoverFeedback Hover(Transform parent, float width, float height, ScaleByZ look, ToyBase toy)
            {
                var go = B.Go("Collideable", parent, new Vector3(0, 0, 0.05f));
                var collider = Rect(go, width, height);
                var collideable = go.AddComponent<Collideable>();
                collideable.toy = toy;
                collideable.myCollider = collider;
                var hover = go.AddComponent<HoverFeedback>();
                hover.scaleByZ = look;
                return hover;
            }

            /// A toy an animal rides, `width` by `height`, its root at its middle: the toy's script; a 3D body down
            /// to the floor that walking animals bump into; a collider tagged "Toy" that taps and drops reach
            /// (Touchable Toy); the look ("Visual", scaled by depth); the hover child; the snap point ("Snap",
            /// local `snap`) the animal jumps to.
            static T Toy<T>(string name, float x, float width, float height, ToyType type, Vector3 snap) where T : ToyBase
            {
                var go = B.Go(name, null, new Vector3(x, height / 2, 3));
                go.tag = "Toy";
                var toy = go.AddComponent<T>();
                toy.toy_type = type;
                toy.smoothTime = 0.1f; // a plain value: the animal's tilt settles in about a tenth of a second
                var body = go.AddComponent<BoxCollider>();
                body.size = new Vector3(width, height, 4); // deep enough to reach the band where animals walk (z ~1), so they bump in
                toy.myCollider = body;
                Touch(go, TouchableTypes.Toy, Rect(go, width, height)).toy = toy;
                var look = B.Go<ScaleByZ>("Visual", go.transform);
                toy.hoverFeedback = Hover(go.transform, width, height, look, toy);
                toy.toySnapPosition = B.Go("Snap", go.transform, snap).transform;
                return toy;
            }

            static Transform Visual(ToyBase toy) => toy.hoverFeedback.scaleByZ.transform;

            /// Trigger colliders named "left" and "right" and a small sensor that meets them as `moving` turns;
            /// CollisionBase (Entry) keeps the side it met last.
            static CollisionBase Sides(Transform moving, Vector3 sensorAt, Transform sidesParent, float y, float dx)
            {
                var sensor = Sensor<CircleCollider2D>("SideSensor", moving, sensorAt);
                sensor.radius = 0.1f;
                sensor.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
                var sides = sensor.gameObject.AddComponent<CollisionBase>();
                sides.detectionType = DetectionType.Entry;
                sides.checkOnlySelected = true;
                sides.colliders = new Collider2D[] { Side("left", sidesParent, -dx, y), Side("right", sidesParent, dx, y) };
                return sides;
            }

            static Collider2D Side(string name, Transform parent, float x, float y)
            {
                var side = Sensor<CircleCollider2D>(name, parent, new Vector3(x, y, 0.1f));
                side.radius = 0.1f;
                return side;
            }

            // ----- the toys animals ride -----

            static GameObject Plane(float x)
            {
                var plane = Toy<ToyPlane>("Plane", x, 2.4f, 2.2f, ToyType.Plane, new Vector3(0, 0.1f, -0.1f));
                var spine = Skeleton("PlaneSpine", Visual(plane), ("plane_idle", 1), ("plane_equiped", 1));
                plane.spineObject = spine.gameObject;
                plane.spinePlaneIdle = Ref(spine, "plane_idle");
                plane.spinePlaneEquiped = Ref(spine, "plane_equiped");
                // The flight the Animator plays while an animal rides; "empty" when it doesn't.
                plane.planeEquiped = Clip("plane_equiped", 2, true);
                plane.animator = Animate(Visual(plane).gameObject, Clip("empty", 1), plane.planeEquiped);
                plane.fxNote1 = Particles("Note1", Visual(plane), new Vector3(-0.5f, 1, -0.2f), true);
                plane.fxNote2 = Particles("Note2", Visual(plane), new Vector3(0.5f, 1, -0.2f), true);
                return plane.gameObject;
            }

            static GameObject Treadmill(float x)
            {
                var treadmill = Toy<ToyTreadmill>("Treadmill", x, 2.6f, 1.4f, ToyType.Treadmill, new Vector3(0, -0.3f, -0.1f));
                var list = treadmill.gameObject.AddComponent<AnimationListTreadmill>();
                list.skeleton = Skeleton("TreadmillSpine", Visual(treadmill), ("treadmill_idle", 1), ("treadmill_run", 1), ("treadmill_run_crazy", 1));
                list.IdleRef = Ref(list.skeleton, "treadmill_idle");
                list.RunNormalRef = Ref(list.skeleton, "treadmill_run");
                list.RunCrazyRef = Ref(list.skeleton, "treadmill_run_crazy");
                // The smoke at top speed; ToyTreadmill stops it and DestroyTimer removes it.
                var smoke = Particles("TreadmillSmoke", null, Vector3.zero, true);
                smoke.gameObject.AddComponent<DestroyTimer>();
                treadmill.smoke = B.Prefab(smoke.gameObject).GetComponent<ParticleSystem>();
                return treadmill.gameObject;
            }

            static AnimationClip Trick(string name) =>
                Clip(name, 1, false, (0, "BeginInAirAnim", 0), (0.8f, "EndInAirAnim", 0), (1, "ResetTrickNumber", 0));

            static GameObject Skate(float x)
            {
                var skate = Toy<ToySkate>("Skate", x, 2, 1.2f, ToyType.Skate, new Vector3(0, -0.2f, -0.1f));
                var list = skate.gameObject.AddComponent<AnimationListSkate>();
                // The board: its skeleton, and the Animator whose clip events ToyAnimationEventSkate receives.
                list.skeleton = Skeleton("Board", Visual(skate), ("skate_idle", 1), ("skate_ride_left", 1), ("skate_ride_right", 1));
                list.IdleRef = Ref(list.skeleton, "skate_idle");
                list.RideLeftRef = Ref(list.skeleton, "skate_ride_left");
                list.RideRightRef = Ref(list.skeleton, "skate_ride_right");
                var board = list.skeleton.gameObject;
                board.AddComponent<ToyAnimationEventSkate>();
                skate.spineObject = board;
                skate.skateboard = board.transform;
                // "skate_begin" rides to the left, then to the right, and counts a cycle every 2 s; "skate_end"
                // ends the ride, after which the animal leaves.
                skate.animator = Animate(board,
                    Clip("skate_idle", 1),
                    Clip("skate_begin", 2, true, (0, "ChangeWheelDirection", -1), (1, "ChangeWheelDirection", 1), (2, "IdleCycleCompleted", 0)),
                    Clip("skate_end", 1, false, (1, "EndAnimationCompleted", 0)));
                // A tap sets "trickNum" to 1 or 2: the ride jumps into that trick, and back when the trick resets it.
                skate.tricks = new[] { Clip("skate_trick0", 1), Trick("skate_trick1"), Trick("skate_trick2") };
                skate.animator.states.AddRange(skate.tricks);
                for (int i = 1; i < skate.tricks.Length; i++)
                {
                    skate.animator.transitions.Add(new Animator.Transition { from = "skate_begin", parameter = "trickNum", value = i, to = skate.tricks[i].name });
                    skate.animator.transitions.Add(new Animator.Transition { from = skate.tricks[i].name, parameter = "trickNum", value = 0, to = "skate_begin" });
                }
                return skate.gameObject;
            }

            static GameObject Trampoline(float x)
            {
                var trampoline = Toy<ToyTrampoline>("Trampoline", x, 2.4f, 1, ToyType.Trampoline, new Vector3(0, 0, -0.1f));
                // One bounce of the net, as long as one jump (1 / trampolineJumpSpeed).
                trampoline.trampolineAnimation = Clip("trampoline_jump", 0.67f);
                trampoline.animator = Animate(Visual(trampoline).gameObject, Clip("trampoline_idle", 1), trampoline.trampolineAnimation);
                return trampoline.gameObject;
            }

            static GameObject Slide(float x)
            {
                var slide = Toy<ToySlide>("Slide", x, 3, 2.6f, ToyType.Slide, new Vector3(-1, 0.9f, -0.1f));
                // On 2D physics the animal slides down the chute, from the snap to the floor past the slide's
                // foot, where it meets the ground and leaves the slide.
                var chute = B.Go("Chute", slide.transform);
                chute.layer = IgnoreRaycast;
                chute.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-1.6f, 1), new Vector2(2.6f, -1.2f), new Vector2(-1.6f, -1.2f) };
                var ground = B.Go("Ground", slide.transform, new Vector3(3.2f, -1.4f, -0.1f));
                ground.layer = IgnoreRaycast;
                ground.AddComponent<BoxCollider2D>().size = new Vector2(2, 0.2f);
                ground.AddComponent<Ground2D>();
                return slide.gameObject;
            }

            static GameObject Cannon(float x)
            {
                var cannon = Toy<ToyCannon>("Cannon", x, 2.2f, 1.6f, ToyType.Cannon, Vector3.zero);
                cannon.pivotRotTransform = B.Go("Barrel", cannon.transform).transform;
                cannon.toySnapPosition.SetParent(cannon.pivotRotTransform, false);
                cannon.toySnapPosition.localPosition = new Vector3(0, 1, -0.1f);
                cannon.fakePivot = B.Go("FakePivot", cannon.transform).transform;
                cannon.shootForce = 10; // a plain value: the shot animal leaves at 10 units a second
                var fx = Particles("CannonShootFX", null, Vector3.zero, false);
                var main = fx.main;
                main.playOnAwake = true;
                main.stopAction = ParticleSystemStopAction.Destroy;
                cannon.shootFx = B.Prefab(fx.gameObject);
                return cannon.gameObject;
            }

            static GameObject RockingHorse(float x)
            {
                var horse = Toy<ToyRockingHorse>("RockingHorse", x, 2.2f, 2, ToyType.RockingHorse, Vector3.zero);
                // The horse rocks about its foot; the rider's snap rocks with it.
                horse.pivotTransform = B.Go("Pivot", horse.transform, new Vector3(0, -1, 0)).transform;
                horse.toySnapPosition.SetParent(horse.pivotTransform, false);
                horse.toySnapPosition.localPosition = new Vector3(0, 1.1f, -0.1f);
                // A sensor 1.5 above the foot meets "left" or "right" when the horse leans about 17 degrees.
                horse.collisionBase = Sides(horse.pivotTransform, new Vector3(0, 1.5f, 0.1f), horse.pivotTransform.parent, 0.45f, 0.45f);
                return horse.gameObject;
            }

            static GameObject Swing(float x)
            {
                // ToyType has no swing; it keeps the enum's first value.
                var swing = Toy<ToySwing>("Swing", x, 2, 3, default, Vector3.zero);
                swing.swingSeat = B.Go("SwingSeat", swing.transform, new Vector3(0, 1.5f, 0));
                swing.toySnapPosition.SetParent(swing.swingSeat.transform, false);
                swing.toySnapPosition.localPosition = new Vector3(0, -2.5f, -0.1f);
                // The seat hangs from a hinge at its top.
                swing.rb = swing.swingSeat.AddComponent<Rigidbody2D>();
                swing.swingSeat.AddComponent<HingeJoint2D>();
                swing.force = 1; // a plain value
                swing.triggerEntryDetector = Sides(swing.swingSeat.transform, new Vector3(0, -2.7f, 0.1f), swing.transform, -1.2f, 0.45f);
                return swing.gameObject;
            }

            static GameObject BallPit(float x)
            {
                var pit = Toy<ToyBallPit>("BallPit", x, 2.8f, 1.2f, ToyType.BallPit, new Vector3(0, -0.3f, -0.1f));
                // The body is thin, in front of the balls (0.6 behind the pit), so that they are not pushed out.
                var body = (BoxCollider)pit.myCollider;
                body.size = new Vector3(2.8f, 1.2f, 0.5f);
                body.center = new Vector3(0, 0, -0.3f);
                pit.ballParent = B.Go("Balls", pit.transform).transform;
                // Walls around the balls (0.6 behind the pit's middle) keep kicked balls in.
                foreach (var (wall, at, size) in new[] {
                    ("WallLeft", new Vector3(-1.4f, 0.15f, 0.6f), new Vector3(0.2f, 1.5f, 0.8f)),
                    ("WallRight", new Vector3(1.4f, 0.15f, 0.6f), new Vector3(0.2f, 1.5f, 0.8f)),
                    ("WallBack", new Vector3(0, 0.15f, 1.1f), new Vector3(3, 1.5f, 0.2f)),
                    ("WallFront", new Vector3(0, 0.15f, 0.1f), new Vector3(3, 1.5f, 0.2f)) })
                    B.Go<BoxCollider>(wall, pit.ballParent, at).size = size;
                pit.ballCover = B.Go("BallCover", Visual(pit));
                pit.ballCount = 16;    // plain values: two rows of eight balls,
                pit.ballForce = 0.6f;  // kicked up about three units a second by a landing

                var ball = B.Go("PitBall");
                var rb = ball.AddComponent<Rigidbody>();
                rb.mass = 0.2f;
                ball.AddComponent<SphereCollider>().radius = 0.15f;
                var pitBall = ball.AddComponent<BallPitBall>();
                pitBall.rb = rb;
                pitBall.mr = ball.AddComponent<MeshRenderer>();
                pitBall.mats = new[] { "Red", "Yellow", "Green", "Blue" }.Select(c => B.Asset<Material>("PitBall" + c)).ToArray();
                pit.prefabBall = B.Prefab(ball);
                return pit.gameObject;
            }

            static GameObject Seesaw(float x)
            {
                var go = B.Go("Seesaw", null, new Vector3(x, 0.6f, 3));
                var seesaw = go.AddComponent<ToySeesaw>();
                seesaw.pivotTransform = B.Go("Pivot", go.transform).transform;
                // Plain values: the plank swings 30 degrees in 1.5 s; a tap queues a full turn either way.
                seesaw.speedMultiplier = 20;
                seesaw.trickRotations = new float[] { 360, -360 };
                seesaw.seats = new[] { SeesawSeat("SeatLeft", seesaw, -1.5f, -1), SeesawSeat("SeatRight", seesaw, 1.5f, 1) };
                return go;
            }

            /// A seat is a toy of its own (ToySeesawBase): seats[1] has side 1, seats[0] side -1.
            static ToySeesawBase SeesawSeat(string name, ToySeesaw seesaw, float x, int side)
            {
                var go = B.Go(name, seesaw.pivotTransform, new Vector3(x, 0, -0.1f));
                go.tag = "Toy";
                var seat = go.AddComponent<ToySeesawBase>();
                seat.toy_type = ToyType.Seesaw;
                seat.smoothTime = 0.1f;
                seat.seesaw = seesaw;
                seat.side = side;
                var body = go.AddComponent<BoxCollider>();
                body.size = new Vector3(1.2f, 1.2f, 1);
                seat.myCollider = body;
                var look = B.Go<ScaleByZ>("Visual", go.transform);
                seat.hoverFeedback = Hover(go.transform, 1.2f, 1.2f, look, seat);
                seat.colidableColl = seat.hoverFeedback.GetComponent<Collider2D>();
                Touch(seat.hoverFeedback.gameObject, TouchableTypes.Toy, seat.colidableColl).toy = seat;
                seat.toySnapPosition = B.Go("Snap", go.transform).transform;
                return seat;
            }

            static GameObject Xylophone<T>(string name, float x, ToyType type, int noteCount) where T : ToyXylophone
            {
                var toy = Toy<T>(name, x, 3, 2.4f, type, new Vector3(0, 0.1f, 0.05f));
                toy.gameCamera = world.gameCamera;
                toy.touchable = toy.GetComponent<Touchable>();
                toy.collideable = toy.hoverFeedback.GetComponent<Collideable>();

                // The animal that plays: a stand-in of the rider (its skin) at the snap, behind the tap collider that
                // ToyXylophone tests for it.
                var fake = B.Go<FakeAnimal>("FakeAnimal", toy.transform, new Vector3(0, 0.1f, 0.02f));
                fake.toy = toy;
                toy.fakeAnimal = fake;
                fake.myCollider = fake.gameObject.AddComponent<CircleCollider2D>();
                ((CircleCollider2D)fake.myCollider).radius = 0.5f;
                fake.myCollider.isTrigger = true; // as Rect's
                fake.myCollider.offset = new Vector2(0, 0.6f);
                fake.spineObj = Skeleton(name + "Player", fake.transform, ("play_left", 1), ("play_center", 1), ("play_right", 1), ("play_idle", 1));
                fake.animsRef = new[] { Ref(fake.spineObj, "play_left"), Ref(fake.spineObj, "play_center"), Ref(fake.spineObj, "play_right") };
                fake.idleAnimsRef = new[] { Ref(fake.spineObj, "play_idle") };
                toy.hat = B.Go("Hat", fake.transform, new Vector3(0, 1.4f, -0.01f));
                B.Go<MeshRenderer>("HatMesh", toy.hat.transform);
                toy.hat.SetActive(false);

                // The notes along the bottom, left to right, each with its clip.
                toy.notes = Enumerable.Range(0, noteCount).Select(i =>
                {
                    float step = 2.6f / noteCount;
                    var note = B.Go<InstrumentNote>("Note" + (i + 1), toy.transform, new Vector3(-1.3f + step * (i + 0.5f), -0.8f, 0.02f));
                    note.clipNote = B.Clip(name + "Note" + (i + 1));
                    note.lerpScale = note.gameObject.AddComponent<LerpScale>();
                    note.myCollider = Rect(note.gameObject, step * 0.9f, 0.6f);
                    return note;
                }).ToArray();
                return toy.gameObject;
            }

            // ----- the toilet and the bath -----

            static GameObject Toilet(float x)
            {
                var toilet = Toy<ToyToilet>("Toilet", x, 2, 2.4f, ToyType.Toilet, new Vector3(0, -0.7f, 0.1f));
                itemsDisplay.toiletObject = toilet;
                var list = toilet.gameObject.AddComponent<AnimationListToilet>();
                // The door's animations: ToyToilet waits 0.3 s before it listens for the end of opening and closing.
                list.skeleton = Skeleton("ToiletSpine", Visual(toilet), ("toilet_idle", 1), ("toilet_open", 0.6f), ("toilet_open_idle", 1), ("toilet_close", 0.6f), ("toilet_close_idle", 1));
                list.IdleRef = Ref(list.skeleton, "toilet_idle");
                list.OpenRef = Ref(list.skeleton, "toilet_open");
                list.OpenIdleRef = Ref(list.skeleton, "toilet_open_idle");
                list.CloseRef = Ref(list.skeleton, "toilet_close");
                list.CloseIdleRef = Ref(list.skeleton, "toilet_close_idle");
                toilet.animList = list;
                // ToyToilet slides the door aside while it is open; nothing else reads it.
                toilet.doorCollider = B.Go("Door", toilet.transform, new Vector3(0, 0, -0.6f));
                // Where an animal the AI sends stops before going in: on the floor, in front of the toilet's body.
                toilet.startPoint = B.Go("StartPoint", toilet.transform, new Vector3(0, -1.2f, -1.3f)).transform;
                // Dragging an animal over the toilet offers it (CheckForManualEquip); dropping it there uses it.
                toilet.hoverFeedback.OnHoverStart.AddPersistentListener(toilet, "CheckForManualEquip");

                var water = Particles("FlushWater", Visual(toilet), new Vector3(0, 0.2f, -0.2f), false, 2);
                var callback = water.gameObject.AddComponent<FlushParticleCallback>();
                callback.toilet = toilet;
                callback.particles = water;
                toilet.waterSplashParticles = new[] { water };

                var button = B.Go<ToiletButton>("FlushButton", toilet.transform, new Vector3(0.7f, 0.9f, -0.2f));
                button.toilet = toilet;
                button.clickScale = new Vector2(0.8f, 0.8f);
                Touch(button.gameObject, TouchableTypes.ToiletButton, Rect(button.gameObject, 0.5f, 0.5f)).toiletButton = button;
                return toilet.gameObject;
            }

            static GameObject Bath(float x)
            {
                var bath = Toy<ToyBath>("Bath", x, 2.6f, 1.4f, ToyType.Bath, new Vector3(0, -0.5f, -0.1f));
                bath.showerParticles = Particles("Shower", Visual(bath), new Vector3(0, 2, -0.2f), true);
                bath.jumpLocation = B.Go("JumpLocation", bath.transform, new Vector3(0, 1, -0.1f)).transform;
                bath.splashParticles = new[] { Particles("SplashLeft", Visual(bath), new Vector3(-0.8f, 0.5f, -0.2f), false), Particles("SplashRight", Visual(bath), new Vector3(0.8f, 0.5f, -0.2f), false) };

                // The sponge rests beside the tub, out of its "Toy" collider, in front of it for taps.
                var origin = B.Go("SpongeOrigin", bath.transform, new Vector3(1.9f, 0.2f, -0.3f)).transform;
                var sponge = B.Go<BathSponge>("Sponge", bath.transform, origin.localPosition);
                sponge.origin = origin;
                sponge.bath = bath;
                var area = Rect(sponge.gameObject, 0.6f, 0.4f);
                sponge.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
                Touch(sponge.gameObject, TouchableTypes.BathSponge, area).bathSponge = sponge;
                sponge.spongeParticles = Particles("SpongeFoam", sponge.transform, Vector3.zero, true);
                // The foam that grows on the washed animal: BathSponge moves it there and ToyBath poses its animation.
                sponge.skeleton = Skeleton("Bubbles", sponge.transform, ("bubbles", 2.5f));
                sponge.animRef = Ref(sponge.skeleton, "bubbles");
                bath.sponge = sponge;
                return bath.gameObject;
            }

            // ----- toys thrown around -----

            /// A toy with a body that falls and rolls (rb with a sphere of `radius`), tapped through a circle.
            static (GameObject go, Rigidbody rb, SphereCollider sphere, Touchable touch, Transform look) Thrown(string name, float x, float z, float radius, TouchableTypes type)
            {
                var go = B.Go(name, null, new Vector3(x, radius, z));
                var rb = go.AddComponent<Rigidbody>();
                rb.drag = 1; // a plain value: stands in for rolling friction, so that a throw comes to rest
                var sphere = go.AddComponent<SphereCollider>();
                sphere.radius = radius;
                var circle = go.AddComponent<CircleCollider2D>();
                circle.radius = radius;
                circle.isTrigger = true; // as Rect's
                var touch = Touch(go, type, circle);
                return (go, rb, sphere, touch, B.Go<ScaleByZ>("Visual", go.transform).transform);
            }

            static GameObject Ball(string name, float x, float z)
            {
                var (go, rb, sphere, touch, look) = Thrown(name, x, z, 0.3f, TouchableTypes.Ball);
                var ball = go.AddComponent<ToyBall>();
                ball.rb = rb;
                ball.myCollider = ball.sphereCollider = sphere;
                ball.pMat = B.Asset<PhysicMaterial>("BallMaterial");
                ball.pivotTransform = look;
                touch.ball = ball;
                world.ball = ball;
                return go;
            }

            static GameObject Owl(float x, float z)
            {
                var (go, rb, sphere, touch, look) = Thrown("Owl", x, z, 0.35f, TouchableTypes.Owl);
                var owl = go.AddComponent<ToyOwl>();
                owl.rb = rb;
                owl.myCollider = sphere;
                owl.pMat = B.Asset<PhysicMaterial>("OwlMaterial");
                owl.pivotTransform = look;
                touch.owl = owl;
                return go;
            }

            static GameObject Box(float x, float z)
            {
                var go = B.Go("ToyBox", null, new Vector3(x, 0.4f, z));
                var box = go.AddComponent<ToyBox>();
                box.rb = go.AddComponent<Rigidbody>();
                box.rb.drag = 1; // as the ball's
                var body = go.AddComponent<BoxCollider>();
                body.size = new Vector3(0.8f, 0.8f, 0.8f);
                box.myCollider = body;
                Touch(go, TouchableTypes.Box, Rect(go, 0.8f, 0.8f)).box = box;
                box.pivotTransform = B.Go<ScaleByZ>("Visual", go.transform).transform;
                // Plain values: it hops onto an animal's head (1.2 above its feet) and turns over in 0.1 s.
                box.jumpHeight = 1;
                box.smoothTime = 0.1f;
                box.offset = new Vector3(0, 1.2f, -0.05f);
                return go;
            }

            // ----- the speaker -----

            static GameObject Speaker(float x)
            {
                var go = B.Go("Speaker", null, new Vector3(x, 0.8f, 4));
                var speaker = go.AddComponent<ItemSpeaker>();
                Touch(go, TouchableTypes.Item, Rect(go, 1, 1.6f)).itemBehaviour = speaker;
                speaker.btn = B.Go<UIAnimatedButton>("Visual", go.transform);
                // A tap while the music loops presses the speaker as a button.
                speaker.onClick.AddPersistentListener(speaker.btn, "ClickEvent");
                return go;
            }
        }
    }
}
