// Scene 1, Game, the room part: World and its non-UI fields, the game camera, input, the room (floor, walls,
// parents), the managers (AI, hints, coins, sounds, music, matching scheme, items display), the animal, egg, trash,
// gift, coin and FX prefabs, the food box and milk bottle, the bed, the clothes rack, the paintings, the NPC, the
// trophies and a decoration.
using System;
using System.Linq;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using B = global::Build;

public static partial class SceneBuilders
{
    static partial class Game
    {
        // ----- what the other parts of the Game builder use -----

        /// The overlay canvas (CanvasScaler 1920x1080, GraphicRaycaster) that InputManager raycasts for Touchable UI:
        /// it holds the food box and the milk bottle; the coins bar (Touchable CoinsBar) belongs here too. Nothing
        /// full-screen with raycastTarget may lie in it, or it hides the room from taps.
        static Canvas gameCanvas;
        /// The room's ItemsDisplay (with ItemSystemMigrator): GameToys.cs fills roomItems, sortedObjects and
        /// toiletObject.
        static ItemsDisplay itemsDisplay;
        /// Which two adults make which egg, for the matching scheme popup.
        static MatchingScheme matchingScheme;

        const int GroundLayer = 8;

        static partial void Room()
        {
            world = new GameObject("World").AddComponent<World>();
            B.EventSystem();

            // The game camera is Camera.main: InputManager takes CameraMovement from it, the NPC drags through it.
            // Size 4.5 shows 16 units across, the narrowest room (ExtendRoom keeps at least 8 units each side).
            var cam = B.Camera("Main Camera", new Vector3(0, 3, -10), 4.5f);
            cam.gameObject.AddComponent<Physics2DRaycaster>();
            world.gameCamera = cam;
            world.camMovement = cam.gameObject.AddComponent<CameraMovement>();

            RoomGeometry();
            Managers();
            Prefabs();
            BuildItems();
            BuildBed();
            BuildClothesRack();
            BuildPaintings();
            BuildNpc();
            BuildTrophies();
            BuildDecoration();
            Data();
        }

        static void RoomGeometry()
        {
            world.gameParent = B.Go("GameParent").transform;
            world.decorateParent = B.Go("DecorateParent").transform;
            world.shadowParent = B.Go("Shadows").transform;

            // Flat floor under y = 0 (as Foreground sizes its bottom collider); animals rest on it.
            var floor = B.Go<BoxCollider>("Floor", null, new Vector3(0, -10, 2));
            floor.size = new Vector3(200, 20, 40);
            floor.gameObject.tag = "Bottom";
            floor.gameObject.layer = GroundLayer;
            world.groundMask = 1 << GroundLayer;

            // ExtendRoom places the walls at the room's ends; their colliders keep thrown animals inside.
            world.leftWall = Wall("LeftWall", -world.roomWidthLeft + 1);
            world.rightWall = Wall("RightWall", world.roomWidthRight - 1);
        }

        static Transform Wall(string name, float x)
        {
            var wall = B.Go<BoxCollider>(name, null, new Vector3(x, 2.1f, 5));
            wall.size = new Vector3(2, 30, 30);
            wall.gameObject.tag = "Bounds";
            return wall.transform;
        }

        static void Managers()
        {
            B.Go<AIManager>("AIManager");
            B.Go<HintManager>("HintManager");
            matchingScheme = B.Go<MatchingScheme>("MatchingScheme");
            matchingScheme.combinations = Combinations.Select(c => new AnimalCombination { name = c.result.ToString(), resultType = c.result, type1 = c.a, type2 = c.b }).ToArray();
            matchingScheme.IAPcombinations = matchingScheme.combinations;

            itemsDisplay = B.Go<ItemsDisplay>("ItemsDisplay");
            itemsDisplay.gameObject.AddComponent<ItemSystemMigrator>();
            B.SoundController();
            world.musicController = B.MusicController();
            world.mixer = B.Asset<AudioMixer>("Mixer");

            gameCanvas = B.Canvas("GameCanvas");
            var scaler = gameCanvas.gameObject.AddComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.referenceResolution = new Vector2(1920, 1080);

            var input = B.Go<InputManager>("InputManager");
            input.canvas = gameCanvas.gameObject;
            input.gameType = GameType.MainMap;
            input.gameCamera = world.gameCamera;
        }

        // ----- prefabs -----

        static void Prefabs()
        {
            world.poofFX = Fx("PoofFX");
            world.toyInteractFX = Fx("ToyInteractFX");
            world.prefabFXStars = Fx("FXStars");
            world.prefabStarExplode = Fx("StarExplode");
            world.prefabsTrash = Enumerable.Range(0, 7).Select(TrashPrefab).ToArray();
            world.prefabGiftCoins = B.Prefab(GiftPrefab("Giftbox"));

            // The coin that flies from a picked-up coin to the coins bar.
            var uiCoin = B.Image("UICoin", null, default, new Vector2(60, 60));
            uiCoin.raycastTarget = false;
            uiCoin.gameObject.AddComponent<Coin>();
            world.prefabCoin = B.Prefab(uiCoin.gameObject);

            var spawner = B.Go<CoinSpawner>("CoinSpawner");
            spawner.coinPrefab = CoinPrefab();

            world.skeletonDataToLoad = B.Asset<SkeletonDataAsset>("AnimalSkeleton");
            world.prefabAnimal = AnimalPrefab();
            world.prefabAnimalBaby = BabyPrefab();
            world.prefabMatchingMachine = MachinePrefab();
        }

        /// An effect that plays once and removes itself.
        static GameObject Fx(string name)
        {
            var go = Particles(name, null, true).gameObject;
            go.AddComponent<ParticleAutoDestruction>();
            return B.Prefab(go);
        }

        /// A one-second burst (plain values), played on awake or by the code.
        static ParticleSystem Particles(string name, Transform parent, bool playOnAwake)
        {
            var ps = B.Go<ParticleSystem>(name, parent);
            var main = ps.main;
            main.loop = false;
            main.duration = 1;
            main.startLifetime = 1;
            main.playOnAwake = playOnAwake;
            return ps;
        }

        static Touchable Touch(GameObject go, TouchableTypes type, Collider2D collider)
        {
            var t = go.AddComponent<Touchable>();
            t.type = type;
            t.myCollider = collider;
            return t;
        }

        // Tap colliders cover their object's origin, the point a tap on it lands.
        static CircleCollider2D Circle(GameObject go, float radius, float up)
        {
            var c = go.AddComponent<CircleCollider2D>();
            c.radius = radius;
            c.offset = new Vector2(0, up);
            return c;
        }

        static BoxCollider2D Box(GameObject go, float width, float height, float up = 0)
        {
            var c = go.AddComponent<BoxCollider2D>();
            c.size = new Vector2(width, height);
            c.offset = new Vector2(0, up);
            return c;
        }

        /// Trash of type `i` (0 poop, 1 and 6 paper, 3 a reward coin, the rest wet), picked up by a tap.
        static GameObject TrashPrefab(int i)
        {
            var go = B.Go("Trash" + i);
            Touch(go, TouchableTypes.Trash, Circle(go, 0.4f, 0.2f));
            if (i == 3) go.AddComponent<CoinReward>();
            return B.Prefab(go);
        }

        /// A gift box: child 0 holds one look per gift type (0 coins, 1-2 item, 3 machine, 4 clothes rack), and a
        /// tap hint.
        static GameObject GiftPrefab(string name)
        {
            var go = B.Go(name);
            var gift = go.AddComponent<Giftbox>();
            gift.scaleSmoothTime = 0.2f; // a plain value: the box grows in in about half a second
            Touch(go, TouchableTypes.GiftBox, Box(go, 1.2f, 1.2f, 0.5f)).giftBox = gift;
            var looks = B.Go("Looks", go.transform);
            foreach (var look in new[] { "Coins", "Item1", "Item2", "Machine", "ClothesRack" })
                B.Go(look, looks.transform).SetActive(false);
            HintOn(go.transform, HintType.HintTapGift);
            return go;
        }

        /// A reward coin: its body falls to the floor, child 0 is what a tap picks up (as trash of type 3).
        static GameObject CoinPrefab()
        {
            var go = B.Go("Coin");
            var rb = go.AddComponent<Rigidbody>();
            rb.mass = 4; // a plain value: CoinReward's upward impulse of 20 lifts it about 1.3 units
            rb.constraints = RigidbodyConstraints.FreezeRotation;
            go.AddComponent<SphereCollider>().radius = 0.25f;
            var pickup = B.Go("CoinPickup", go.transform);
            pickup.AddComponent<CoinReward>().rb = rb;
            Touch(pickup, TouchableTypes.Trash, Circle(pickup, 0.4f, 0));
            return B.Prefab(go);
        }

        static AnimationReferenceAsset Anim(string name) => B.Asset<AnimationReferenceAsset>(name);

        static SkeletonAnimation Spine(string name, Transform parent, SkeletonDataAsset data)
        {
            var spine = B.Go<SkeletonAnimation>(name, parent);
            spine.skeletonDataAsset = data;
            return spine;
        }

        /// A thought bubble above an animal or a baby: icons by MindBubbleState, a tap collider.
        static MindBubble Bubble(Transform parent, float up)
        {
            var bubble = B.Go<MindBubble>("MindBubble", parent, new Vector3(0, up, -3));
            bubble.gameObject.tag = "MindBubble";
            bubble.icons = Enum.GetNames(typeof(MindBubbleState)).Select(n => B.Sprite("Bubble" + n)).ToArray();
            bubble.communicateIcons = Enumerable.Range(0, 8).Select(i => B.Sprite("Emoji" + i)).ToArray();
            bubble.iconPlaceholder = B.Go<SpriteRenderer>("Icon", bubble.transform);
            bubble.goPostcard = B.Go("Postcard", bubble.transform);
            bubble.goPostcard.SetActive(false);
            bubble.displayTime = 3; // a plain value: emoji and feed bubbles show for 3 s
            bubble.myCollider = Box(bubble.gameObject, 0.8f, 0.8f);
            Touch(bubble.gameObject, TouchableTypes.MindBubble, bubble.myCollider).mindBubble = bubble;
            return bubble;
        }

        /// A countdown above its owner. Timer moves itself to its grandparent on Awake, so it sits one level
        /// below a child of the owner.
        static Timer Countdown(Transform holder, float up, bool matching)
        {
            var timer = B.Go<Timer>("Timer", holder, new Vector3(0, up, -1));
            timer.matchingTimer = matching;
            var text = B.Go("Text", timer.transform);
            text.AddComponent<MeshRenderer>();
            timer.timerText = text.AddComponent<TextMeshPro>();
            timer.box = B.Go<SpriteRenderer>("Box", timer.transform).gameObject;
            var progress = B.Go("Progress", timer.transform);
            timer.progressBar = B.Go("Bar", progress.transform).transform;
            return timer;
        }

        /// A hint whose animator plays its clip now and then (HintManager shows one at a time).
        static Hint HintOn(Transform parent, HintType type)
        {
            var hint = B.Go<Hint>("Hint", parent);
            hint.type = type;
            hint.state = HintState.Enable;
            hint.animationClip = B.Asset<AnimationClip>("HintTap");
            hint.animator = hint.gameObject.AddComponent<Animator>();
            hint.animator.states.Add(B.Asset<AnimationClip>("HintIdle"));
            hint.animator.states.Add(hint.animationClip);
            return hint;
        }

        static void ShadowOn(Transform parent) => B.Go<Shadow>("Shadow", parent).gameObject.AddComponent<SpriteRenderer>();

        static GameObject AnimalPrefab()
        {
            var go = B.Go("Animal");
            go.tag = "Animal";
            var animal = go.AddComponent<AnimalBehaviour>();
            var rb = go.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.constraints = RigidbodyConstraints.FreezeRotation;
            animal.pMat = B.Asset<PhysicMaterial>("AnimalMaterial");
            animal.pMatRagdoll = B.Asset<PhysicMaterial>("AnimalRagdollMaterial");
            animal.pMat2D = B.Asset<PhysicsMaterial2D>("Animal2D");
            animal.pMat2DSlide = B.Asset<PhysicsMaterial2D>("Animal2DSlide");
            animal.myCollider = go.AddComponent<SphereCollider>();
            animal.myCollider.center = Vector3.up * 0.6f;
            animal.myCollider.radius = 0.6f;
            animal.myCollider.sharedMaterial = animal.pMat;
            animal.touchableCollider = Circle(go, 0.7f, 0.5f);
            animal.touchableCollider.isTrigger = true; // as the toys' touch shapes: touches find it, bodies pass it
            Touch(go, TouchableTypes.Animal, animal.touchableCollider).animalBehaviour = animal;
            animal.source = go.AddComponent<AudioSource>();
            animal.coolDownTimer = go.AddComponent<CoolDownTimer>();
            go.AddComponent<AnimalAI>();
            animal.trashTimeMin = 60; // plain values: an animal leaves trash every one to two minutes
            animal.trashTimeMax = 120;

            var spine = Spine("Spine", go.transform, world.skeletonDataToLoad);
            animal.skeletonAnimation = spine;
            animal.spineObject = animal.spineAnimationGO = spine.gameObject;
            var list = go.AddComponent<AnimalAnimationsList>();
            list.skeletonAnimation = spine;
            // Each "<Name>Ref" field gets the animation "<Name>".
            foreach (var f in typeof(AnimalAnimationsList).GetFields().Where(f => f.FieldType == typeof(AnimationReferenceAsset)))
                f.SetValue(list, Anim(f.Name.Substring(0, f.Name.Length - 3)));
            animal.animList = list;

            animal.mindBubble = Bubble(go.transform, 2);
            animal.mindBubble.animal = animal;
            animal.hat = B.Go("Hat", go.transform, new Vector3(0, 1.4f, 0));
            // Active: ShowHat sets the hat mesh's material first (GetComponentInChildren finds active objects only),
            // then SetActive(true).
            B.Go<MeshRenderer>("HatMesh", animal.hat.transform);
            animal.matPostcard = B.Asset<Material>("Postcard");
            animal.unicornStars = Particles("UnicornStars", go.transform, true).gameObject;
            animal.unicornStars.SetActive(false);
            animal.receiveHatFX = Particles("ReceiveHatFX", go.transform, true).gameObject;
            animal.receiveHatFX.SetActive(false);
            ShadowOn(go.transform);
            return B.Prefab(go);
        }

        static GameObject BabyPrefab()
        {
            var go = B.Go("AnimalBaby");
            go.tag = "AnimalBaby";
            var baby = go.AddComponent<AnimalBabyBehaviour>();
            Touch(go, TouchableTypes.AnimalBaby, Circle(go, 0.7f, 0.6f)).animalBabyBehaviour = baby;
            baby.source = go.AddComponent<AudioSource>();
            baby.tapToHatchCount = 3; // a plain value: three taps crack the egg ("crack1".."crack3")

            var eggData = B.Asset<SkeletonDataAsset>("EggSkeleton");
            baby.eggSpine = Spine("Egg", go.transform, eggData);
            baby.eggIdle = Anim("egg_idle");
            baby.eggHatch = Anim("egg_jump");
            baby.timer = Countdown(baby.eggSpine.transform, 2.2f, false);

            baby.newbornSpine = Spine("Newborn", go.transform, B.Asset<SkeletonDataAsset>("NewbornSkeleton"));
            baby.newbornAwake = Anim("newborn_awake");
            baby.newbornEat = Anim("newborn_eat");
            baby.newbornSleep = Anim("newborn_sleep");
            baby.newbornEatEnd = Anim("newborn_eat_end");
            baby.newbornSleepEnd = Anim("newborn_sleep_end");

            baby.mindBubble = Bubble(go.transform, 1.6f);
            baby.mindBubble.animalBaby = baby;
            baby.FXStarExplosion = Particles("StarExplosion", go.transform, false);
            baby.prefabFXEgg = Fx("FXEgg");
            baby.tapHint = HintOn(go.transform, HintType.HintTapEgg);
            // The pulsing "double skip" tip, shown only after the Hatch purchase.
            baby.tips = B.Go<SpriteRenderer>("Tips", go.transform, new Vector3(1, 1.5f, -1)).gameObject;
            baby.tips.SetActive(false);
            ShadowOn(go.transform);
            return B.Prefab(go);
        }

        // Which two adults make which egg: the results are the game's MatchingOptions; src gives no pairs, so
        // these pairs of shop animals are a plain choice.
        static readonly (AnimalTypes result, AnimalTypes a, AnimalTypes b)[] Combinations =
        {
            (AnimalTypes.cheetah, AnimalTypes.cat, AnimalTypes.puppy),
            (AnimalTypes.hamster, AnimalTypes.cat, AnimalTypes.bunny),
            (AnimalTypes.deer, AnimalTypes.cow, AnimalTypes.horse),
            (AnimalTypes.zebra, AnimalTypes.horse, AnimalTypes.panda),
            (AnimalTypes.sheep, AnimalTypes.cow, AnimalTypes.bunny),
            (AnimalTypes.platypus, AnimalTypes.elephant, AnimalTypes.boar),
            (AnimalTypes.unicorn, AnimalTypes.horse, AnimalTypes.bear),
            (AnimalTypes.dragon, AnimalTypes.elephant, AnimalTypes.bear),
        };

        static GameObject MachinePrefab()
        {
            var go = B.Go("MatchingMachine");
            var machine = go.AddComponent<Machine>();
            machine.machineSpineObj = Spine("Spine", go.transform, B.Asset<SkeletonDataAsset>("MachineSkeleton"));
            machine.machineIdle = Anim("machine_idle");
            machine.machineIdleQuestionMark = Anim("machine_idle_questionmark");
            machine.machineCorrect = Anim("machine_correct");
            machine.machineWrong = Anim("machine_wrong");
            machine.machineProcessing = Anim("machine_processing");
            machine.pod1Snap = Pod("pod1_snap", go.transform, -1.2f);
            machine.pod2Snap = Pod("pod2_snap", go.transform, 1.2f);
            machine.transformClouds = B.Go("Clouds", go.transform, new Vector3(0, 3, 0)).transform;
            machine.timer = Countdown(machine.machineSpineObj.transform, 3.5f, true);

            var hint = B.Go("MatchingHint", go.transform, new Vector3(0, 4, -1)).AddComponent<PopupMatchingHint>();
            var look = B.Go<MatchingHintObject>("HintObject", hint.transform);
            look.animal1 = B.Go<SpriteRenderer>("Animal1", look.transform, new Vector3(-1, 0, 0));
            look.animal2 = B.Go<SpriteRenderer>("Animal2", look.transform, new Vector3(0, 0, 0));
            look.result = B.Go<SpriteRenderer>("Result", look.transform, new Vector3(1, 0, 0));
            hint.hintObject = look;
            hint.hintData = Combinations.Select(c => new HintData
            {
                type1 = c.a, type2 = c.b, result = c.result,
                animal1Visual = B.Sprite(c.a.ToString()), animal2Visual = B.Sprite(c.b.ToString()),
                animal1EggVisual = B.Sprite(c.a + "Egg"), animal2EggVisual = B.Sprite(c.b + "Egg"),
                resultVisual = B.Sprite(c.result + "Egg"),
            }).ToArray();
            hint.hintDataIAP = hint.hintData;
            machine.matchingHint = hint;

            var start = B.Go("ButtonMachineStart", go.transform, new Vector3(0, 0.6f, -1));
            var startButton = start.AddComponent<ButtonMachineStart>();
            startButton.machine = machine;
            Touch(start, TouchableTypes.Button, Box(start, 0.8f, 0.6f)).button = startButton;
            var scheme = B.Go("ButtonMachineScheme", go.transform, new Vector3(2.2f, 2.5f, -1));
            Touch(scheme, TouchableTypes.Button, Box(scheme, 0.8f, 0.8f)).button = scheme.AddComponent<ButtonMachineScheme>();
            return B.Prefab(go);
        }

        static Transform Pod(string name, Transform parent, float x)
        {
            var pod = B.Go(name, parent, new Vector3(x, 1.2f, 0));
            pod.tag = "MachinePod";
            Box(pod, 1.2f, 1.6f);
            return pod.transform;
        }

        // ----- the food box and the milk bottle (UI items dragged onto the room) -----

        static void BuildItems()
        {
            var food = B.Image("FoodBox", gameCanvas.transform, new Vector2(-820, -400), new Vector2(180, 180));
            var foodBox = food.gameObject.AddComponent<ItemFoodBox>();
            foodBox.img = food;
            foodBox.TagFilter = "Animal";
            Touch(food.gameObject, TouchableTypes.Item, null).itemBehaviour = foodBox;
            world.uiFoodBox = foodBox;

            var milk = B.Image("MilkBottle", gameCanvas.transform, new Vector2(-620, -400), new Vector2(140, 200));
            var bottle = milk.gameObject.AddComponent<ItemMilkBottle>();
            bottle.img = bottle.image = milk;
            bottle.TagFilter = "AnimalBaby";
            bottle.animator = milk.gameObject.AddComponent<Animator>();
            bottle.attentionAnim = B.Asset<AnimationClip>("MilkBottleAttention");
            bottle.animator.states.Add(bottle.attentionAnim);
            Touch(milk.gameObject, TouchableTypes.Item, null).itemBehaviour = bottle;
            world.uiMilkBottle = bottle;

            // Arrows at the screen's sides scroll the room while held.
            foreach (var (name, x, speed) in new[] { ("NavLeft", -890f, -8f), ("NavRight", 890f, 8f) })
            {
                var arrow = B.Image(name, gameCanvas.transform, new Vector2(x, 0), new Vector2(120, 200));
                var nav = arrow.gameObject.AddComponent<NavBtn>();
                nav.speed = speed; // a plain value: eight units a second
                Touch(arrow.gameObject, TouchableTypes.Navigation, null).navigation = nav;
            }
        }

        // ----- furniture -----

        static void BuildBed()
        {
            var go = B.Go("Bed", null, new Vector3(-5, 0, 3));
            go.transform.position += Vector3.up * world.GetYFromZ(3);
            var bed = go.AddComponent<BedBehaviour>();
            bed.jumpHeight = 2; // as ToyBase's default jump
            bed.animals = new AnimalBehaviour[2];
            bed.animalPositions = new[] { Seat(go.transform, -0.6f), Seat(go.transform, 0.6f) };
            var holder = B.Go("Timers", go.transform);
            bed.timers = new[] { Countdown(holder.transform, 2.4f, false), Countdown(holder.transform, 2.4f, false) };
            bed.timers[1].transform.localPosition += Vector3.right * 1.3f;
            // Hidden until a seat is taken: the bed shows a seat's timer only while an animal sleeps there.
            foreach (var timer in bed.timers) timer.Hide();

            // Drops and hovers hit the bed's 2D collider; walking animals bump into its 3D one.
            var hover = go.AddComponent<HoverFeedback>();
            hover.scaleByZ = go.AddComponent<ScaleByZ>();
            bed.hoverFeedback = hover;
            var collider = Box(go, 2.6f, 1.2f, 0.5f);
            Touch(go, TouchableTypes.Bed, collider).bed = bed;
            go.AddComponent<Collideable>().bed = bed;
            go.GetComponent<Collideable>().myCollider = collider;
            var body = B.Go<BoxCollider>("Body", go.transform);
            body.size = new Vector3(2.6f, 1, 1);
            body.center = new Vector3(0, 0.5f, 0);
            body.gameObject.AddComponent<CollisionDetector>().bed = bed;
            world.beds.Add(go);
            world.bedBehaviours.Add(bed);
        }

        static Transform Seat(Transform bed, float x) => B.Go("Seat", bed, new Vector3(x, 0.5f, -0.1f)).transform;

        static void BuildClothesRack()
        {
            var go = B.Go("ClothesRack", null, new Vector3(-8, world.GetYFromZ(3), 3));
            var rack = go.AddComponent<ToyClothesRack>();
            rack.toy_type = ToyType.ClothesRack;
            rack.useHoverFeedback = false;
            rack.toySnapPosition = B.Go("HatSnap", go.transform, new Vector3(0, 2, -0.1f)).transform;
            rack.hat = B.Go<MeshRenderer>("Hat", rack.toySnapPosition);
            rack.hat.gameObject.SetActive(false);
            rack.poofFx = world.poofFX;
            var collider = Box(go, 1.6f, 2.4f, 1.1f);
            var collideable = go.AddComponent<Collideable>();
            collideable.toy = rack;
            collideable.myCollider = collider;
            world.ClothesRack = go;
        }

        static void BuildPaintings()
        {
            // One frame per picture of the Drawing scene (Picture<i>.png; World.newPainting indexes this array).
            float[] xs = { -10, -6, -2, 2, 6, 10 };
            world.paintings = xs.Select((x, i) =>
            {
                var painting = B.Go<Painting>("Painting" + i, null, new Vector3(x, 3.4f, 6));
                painting.pictureIndex = i;
                painting.scale = 1;
                painting.rend = B.Go<MeshRenderer>("Picture", painting.transform);
                return painting;
            }).ToArray();
        }

        // ----- the NPC -----

        static void BuildNpc()
        {
            // ZJCommon.createFenrefenNpc loads Prefabs/Npc/<model> and puts it in the place of npc_Torvilor.
            foreach (var model in new[] { ModelBase.kModelFenrefen, ModelBase.kModelFenrefenM })
            {
                var prefab = B.Go(model);
                prefab.AddComponent<SkeletonAnimation>().skeletonDataAsset = B.Asset<SkeletonDataAsset>(model);
                prefab.AddComponent<Model>().m_modelName = model;
                prefab.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.8f, -0.2f), new Vector2(0.8f, -0.2f), new Vector2(0.8f, 3), new Vector2(-0.8f, 3) };
                Engine.AddResource("Prefabs/Npc/" + model, B.Prefab(prefab));
            }
            var parent = B.Go("Npc");
            world.npc_Torvilor = B.Go("NpcTorvilor", parent.transform, new Vector3(4, 0.5f, 1.5f));
            world.limit_Bottom = 0; // plain values: the NPC is dragged along the floor's height
            world.limit_Top = 1.5f;
            world.click = Particles("NpcClickFX", parent.transform, false);
            world.back = Particles("NpcBackFX", parent.transform, false);

            // Shown after the first adult; tapping it brings the NPC.
            var box = GiftPrefab("TorvilorBox");
            box.transform.localPosition = new Vector3(6, world.GetYFromZ(1.5f), 1.5f);
            box.SetActive(false);
            world.TorvilorBox = box;
        }

        // ----- trophies: the basketball shelf and the football shirt -----

        static void BuildTrophies()
        {
            // The basketball shelf, left of the paintings: a trophy for each of the basketball game's five levels.
            world.trophies = B.Go<Trophies>("Trophies", null, new Vector3(-12, 3, 6));
            world.trophies.shelf = B.Go("Shelf", world.trophies.transform);
            world.trophies.trophies = Enumerable.Range(0, 5).Select(i =>
                B.Go<SpriteRenderer>("Trophy" + (i + 1), world.trophies.transform, new Vector3(i - 2, 0.5f, -0.1f)).gameObject).ToArray();

            // The football shirt, right of the paintings.
            world.footballTrophies = B.Go<FootballTrophies>("FootballTrophies", null, new Vector3(12, 3, 6));
            world.footballTrophies.trophyBase = B.Go("Base", world.footballTrophies.transform);
            world.footballTrophies.shirtSprite = B.Go<SpriteRenderer>("Shirt", world.footballTrophies.transform);
            var shirtCanvas = B.Ui("ShirtCanvas", world.footballTrophies.transform).gameObject.AddComponent<Canvas>();
            shirtCanvas.renderMode = RenderMode.WorldSpace; // the number is printed on the shirt and scrolls with it
            shirtCanvas.transform.localScale = Vector3.one * 0.01f; // a plain value: 100 canvas units a world unit
            world.footballTrophies.shirtNumber = B.Ui<TextMeshProUGUI>("ShirtNumber", shirtCanvas.transform);
            world.footballTrophies.shirtNumber.raycastTarget = false;
            var holder = world.footballTrophies.signatureHolder = B.Go<SignatureHolder>("Signatures", world.footballTrophies.transform);
            // One signature a win, as many as on the Football scene's shirt; the shirts are the same.
            holder.signatures = new SignatureData[11];
            for (int i = 0; i < holder.signatures.Length; i++)
                holder.signatures[i] = B.Go<SpriteRenderer>("Signature" + (i + 1), holder.transform).gameObject.AddComponent<SignatureData>();
            world.footballTrophies.footballTrophyData = B.FootballShirts(holder.signatures.Length);
        }

        /// A potted plant the player drags along the floor; Decoration removes it if it stands outside the room.
        static void BuildDecoration()
        {
            var go = B.Go("Plant", world.decorateParent, new Vector3(-1, world.GetYFromZ(1.8f), 1.8f));
            Touch(go, TouchableTypes.DecorateObject, Box(go, 1, 1.6f, 0.7f)).decorateObject = go.AddComponent<DecorateObject>();
            go.AddComponent<Decoration>();
        }

        // ----- data -----

        static void Data()
        {
            int types = Enum.GetNames(typeof(AnimalTypes)).Length;
            // Per animal type; AnimalData.Init reads it and later code replaces it with the saved egg number.
            world.animalIds = Enumerable.Range(0, types).ToArray();
            // Egg hatching times by egg number (the default AB group reads these): src holds only the B and C
            // groups' tables, so the B table is used; the first egg hatches at once.
            world.timersEggHatch = new float[] { 0, 300, 600, 1500, 2400, 3600, 4800, 7200, 9600, 14400, 21600, 28800, 43200, 57600, 86400, 115200, 144000, 172800 };
            // Newborns by egg number: plain values, two feeds and 30 s of sleep between them.
            world.newbornInfo = Enumerable.Range(0, types).Select(_ => new NewbornData { feedingCount = 2, sleepDuration = 30 }).ToArray();
            // Egg slots (x), far enough apart that GetEggXPos tells them apart; slot 18 is the special spawn.
            world.eggPositions = new float[] { 1.5f, -1.5f, 3, -3, 4.5f, -4.5f, 6, -6, 7.5f, -7.5f, 9, -9, 10.5f, -10.5f, 12, -12, 13.5f, -13.5f, 0 };
            // By the AnimationCurves enum: Spring, BoomBox, CustomSpring (HoverFeedback eases by the first).
            world.animationCurves = new[]
            {
                new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.6f, 1.2f), new Keyframe(1, 1)),
                new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1.1f), new Keyframe(1, 1)),
                new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 1.1f), new Keyframe(1, 1)),
            };
        }
    }
}
