// Scene 4, Basketball: BasketballGameController with the cannon, the moving basket and its coin layouts, three
// animals, the trophy progress bar, the coins bar and the popups (continue, continue with purchase, win, lose).
// Layout (world units, orthographic size 5, 16:9): ground top at y = -4, cannon pivot at (-6, -3.5), basket at
// (5, 1) in the middle. A finger held one unit right of and two above the pivot drops an animal through the middle
// basket clear of both rims; a flatter shot strikes the near rim, straight up misses.
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using B = Build;

public static partial class SceneBuilders
{
    static class Basketball
    {
        // One basket a level, then the last one again: size, position, movement, reward, coins (1-5).
        // Plain choices (no scene gives them), growing harder.
        static readonly LevelData[] levels =
        {
            Level(BasketSize.Large, BasketPosition.Middle, BasketMovement.None, RewardType.Coin, 1),
            Level(BasketSize.Large, BasketPosition.Middle, BasketMovement.None, RewardType.Coin, 2),
            Level(BasketSize.Medium, BasketPosition.Middle, BasketMovement.None, RewardType.Coin, 3),
            Level(BasketSize.Medium, BasketPosition.Top, BasketMovement.None, RewardType.Coin, 3),
            Level(BasketSize.Medium, BasketPosition.Middle, BasketMovement.HorizontalSlow, RewardType.Gift, 3),
            Level(BasketSize.Medium, BasketPosition.Bottom, BasketMovement.VerticalSlow, RewardType.Coin, 4),
            Level(BasketSize.Small, BasketPosition.Middle, BasketMovement.VerticalFast, RewardType.Coin, 5),
        };

        static LevelData Level(BasketSize size, BasketPosition position, BasketMovement movement, RewardType reward, int coins) =>
            new LevelData { basketSize = size, basketPosition = position, basketMovement = movement, rewardType = reward, coinValue = coins };

        // Hoop widths (Small, Medium, Large): wider than an animal ball (radius 0.5) so that it can fall through.
        static readonly float[] hoopWidths = { 1.2f, 1.5f, 1.8f };
        static readonly string[] hoopNames = { "basketSmall", "basketMedium", "basketLarge" };

        static readonly string[] animations =
            { "Idle", "IdleLeft", "IdleRight", "InAir", "Squat", "WalkLeft", "WalkRight", "Happy", "Surprise", "Sad", "Neutral", "Nod", "HeadShake", "RunRight" };

        public static void Build()
        {
            B.MusicController();
            B.SoundController();
            var cam = B.Camera("Main Camera", new Vector3(0f, 0f, -10f), 5f);

            var canvas = B.Canvas("Canvas");
            var scaler = canvas.gameObject.AddComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.referenceResolution = new Vector2(1920f, 1080f);
            canvas.gameObject.AddComponent<EventSystem>();

            var input = B.Go<InputManager>("InputManager");
            input.canvas = canvas.gameObject;
            input.gameType = GameType.Basketball;
            input.gameCamera = cam;

            var game = B.Go<BasketballGameController>("BasketballGameController");
            game.canvas = canvas.gameObject;
            game.levels = levels;
            game.trophieLevels = new[] { 3, 5, 7, 10, 15 };
            game.basketMoveRange = 1.5f;
            game.basketSlowSpeed = 1f;
            game.basketFastSpeed = 2.5f;

            Hud(canvas.transform, game);
            AllPopups(canvas.transform, game);
            // Drawn last, over everything; lets taps through.
            game.imgFade = B.Image("Fade", canvas.transform, Vector2.zero, new Vector2(1920f, 1080f));
            game.imgFade.raycastTarget = false;

            var coin = B.Go<Coin>("Coin");
            game.prefabCoin = B.Prefab(coin.gameObject);
            var hit = B.Go<ParticleSystem>("CoinHitFX");
            var main = hit.main;
            main.loop = false;
            main.duration = 0.5f;
            main.startLifetime = 0.5f;
            main.stopAction = ParticleSystemStopAction.Destroy;
            game.coinHitFX = B.Prefab(hit.gameObject);

            var win = B.Go<ParticleController>("WinParticles");
            var confetti = B.Go<ParticleSystem>("Confetti", win.transform);
            var confettiMain = confetti.main;
            confettiMain.playOnAwake = false;
            confettiMain.loop = false;
            win.particles = new List<ParticleSystem> { confetti };
            game.winParticles = win;

            Stage();
            Cannon(game);
            Basket(game);
            Animals(game);
        }

        /// Top of the screen: the back button, the trophy progress bar and the coins bar.
        static void Hud(Transform canvas, BasketballGameController game)
        {
            B.Button("Back", canvas, new Vector2(-860f, 470f), new Vector2(120f, 120f), game, "Back");

            var progress = B.Ui<BasketballProgress>("Progress", canvas, new Vector2(-100f, 470f), new Vector2(977f, 60f));
            progress.stepPlaceholder = B.Ui("Steps", progress.transform, new Vector2(-488f, 0f));
            var step = B.Image("Step", null, Vector2.zero, new Vector2(8f, 60f));
            progress.step = B.Prefab(step.gameObject);
            progress.trophies = Trophies();
            progress.animalImage = B.Image("ProgressAnimal", progress.transform, new Vector2(-488f, 0f), new Vector2(80f, 80f));
            // InitTrophy moves the trophy one bar width to the right, to the bar's end.
            progress.trophyImage = B.Image("ProgressTrophy", progress.transform, new Vector2(-488f, 0f), new Vector2(83f, 83f));
            game.progress = progress;

            var bar = B.Image("CoinsBar", canvas, new Vector2(760f, 470f), new Vector2(300f, 90f)).gameObject.AddComponent<CoinsBar>();
            bar.text = B.Text("Text", bar.transform, "0", new Vector2(40f, 0f), new Vector2(200f, 80f));
            game.coinsBar = bar;
        }

        /// Five trophies, one for each of the controller's trophieLevels (the room shows as many).
        static Sprite[] Trophies()
        {
            var sprites = new Sprite[5];
            for (int i = 0; i < sprites.Length; i++) sprites[i] = B.Sprite("Trophy" + (i + 1));
            return sprites;
        }

        static void AllPopups(Transform canvas, BasketballGameController game)
        {
            var watch = B.Popup(canvas, "WatchAdPopUp", Popups.WatchAdToContinue);
            B.Button("WatchAd", watch.transform, new Vector2(0f, -150f), new Vector2(360f, 140f), game, "ShowAd");
            B.Button("NoThanks", watch.transform, new Vector2(420f, 270f), new Vector2(120f, 120f), game, "UserHideWatchAddPopUp");
            game.watchAdPopUp = watch;

            // InitPurchaseRevive reads the panel's five children: 0, 2 and 3 go when the revive is bought, 4 comes.
            var purchase = B.Popup(canvas, "WatchAdPopUpPurchase", Popups.WatchAdToContinuePurchase);
            var panel = B.Ui("Panel", purchase.transform, Vector2.zero, new Vector2(1000f, 700f));
            B.Button("WatchAd", panel, new Vector2(-200f, -150f), new Vector2(300f, 140f), game, "ShowAd");
            B.Button("NoThanks", panel, new Vector2(420f, 270f), new Vector2(120f, 120f), game, "UserHideWatchAddPopUp");
            B.Text("Price", panel, "", new Vector2(200f, -50f), new Vector2(300f, 80f));
            B.Button("BuyRevive", panel, new Vector2(200f, -150f), new Vector2(300f, 140f), purchase, "GetReviveForever");
            B.Button("Revive", panel, new Vector2(0f, -150f), new Vector2(300f, 140f), purchase, "GetReviveForever");
            game.watchAdPopUpPurchase = purchase;

            var winPopup = B.Popup(canvas, "WinPopUp", Popups.Win);
            var trophy = B.Ui<TrophyForPopUp>("Trophy", winPopup.transform, new Vector2(0f, 80f), new Vector2(300f, 300f));
            trophy.trophies = Trophies();
            trophy.trophy = trophy.gameObject.AddComponent<Image>();
            B.Button("WinHome", winPopup.transform, new Vector2(-200f, -250f), new Vector2(200f, 140f), game, "Back");
            B.Button("WinRetry", winPopup.transform, new Vector2(200f, -250f), new Vector2(200f, 140f), game, "Restart");
            game.winPopUp = winPopup;

            var lose = B.Popup(canvas, "LosePopUp", Popups.Lose);
            B.Button("LoseHome", lose.transform, new Vector2(-200f, -150f), new Vector2(200f, 140f), game, "Back");
            B.Button("LoseRetry", lose.transform, new Vector2(200f, -150f), new Vector2(200f, 140f), game, "Restart");
            game.losePopUp = lose;
        }

        static BoxCollider Box(string name, Transform parent, Vector3 at, Vector3 size, bool trigger)
        {
            var box = B.Go<BoxCollider>(name, parent, at);
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        /// The ground the animals land on and the triggers just off either side of the screen.
        static void Stage()
        {
            Box("Ground", null, new Vector3(0f, -4.5f, 0f), new Vector3(80f, 1f, 4f), false);
            Box("LeftWallTrigger", null, new Vector3(-10.4f, 5f, 0f), new Vector3(1f, 40f, 4f), true);
            Box("RightWallTrigger", null, new Vector3(10.4f, 5f, 0f), new Vector3(1f, 40f, 4f), true);
        }

        /// The cannon: its barrel (pivot) and muzzle, the trigger where an animal is loaded, the mount point the next
        /// animal walks to, and the tap area over the play field that aims and fires.
        static void Cannon(BasketballGameController game)
        {
            var cannon = B.Go<BasketballCannon>("BasketballCannon");
            cannon.pivot = B.Go("pivot", cannon.transform, new Vector3(-6f, -3.5f, 0f)).transform;
            cannon.snapPosition = B.Go("snapPosition", cannon.pivot, new Vector3(0f, 1f, 0f)).transform;
            cannon.shootForce = 12.6f;   // with mass 1: the speed that carries a shot to the basket across the screen
            cannon.smoothTime = 0.1f;

            var trigger = Box("Cannon", null, new Vector3(-6f, -2.5f, 0f), new Vector3(1.5f, 1.5f, 4f), true);
            trigger.gameObject.AddComponent<CollisionDetector>().basketballCannon = cannon;
            game.cannonMount = B.Go("CannonMount", trigger.transform).transform;

            var area = B.Go<BoxCollider2D>("CannonTouchArea");
            area.size = new Vector2(18f, 10f);
            var touchable = area.gameObject.AddComponent<Touchable>();
            touchable.type = TouchableTypes.BasketballCannon;
            touchable.basketballCannon = cannon;
        }

        /// The basket: board, the three hoops with their rims, the net, the "reward" trigger below the hoop, the coin
        /// layouts and the reward sign; and the three places it hangs.
        static void Basket(BasketballGameController game)
        {
            var basket = B.Go("Basket").transform;
            Box("board", basket, new Vector3(1.1f, 0.9f, 0f), new Vector3(0.2f, 2.4f, 4f), false);

            game.basketSizes = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                float w = hoopWidths[i];
                var hoop = Box(hoopNames[i], basket, Vector3.zero, new Vector3(w, 0.3f, 4f), true).transform;
                Box("rim", hoop, new Vector3(-w / 2f - 0.05f, 0f, 0f), new Vector3(0.1f, 0.1f, 4f), false);
                Box("rim", hoop, new Vector3(w / 2f + 0.05f, 0f, 0f), new Vector3(0.1f, 0.1f, 4f), false);
                game.basketSizes[i] = hoop.gameObject;
            }

            var net = Box("bone2", basket, new Vector3(0f, -0.35f, 0f), new Vector3(1f, 0.4f, 4f), true);
            net.gameObject.AddComponent<LerpScale>();
            var netControl = net.gameObject.AddComponent<BasketNetAnimControl>();
            netControl.fakeTransf = B.Go("netDirection", basket, net.transform.localPosition).transform;
            Box("reward", basket, new Vector3(0f, -0.7f, 0f), new Vector3(1f, 0.3f, 4f), true);

            // Layout n shows n coins around the hoop.
            var coins = B.Go<BasketballCoinReward>("CoinReward", basket);
            coins.rewardObjects = new GameObject[5];
            for (int n = 1; n <= 5; n++)
            {
                var layout = B.Go("Coins" + n, coins.transform);
                for (int i = 0; i < n; i++) B.Go("coin", layout.transform, new Vector3((i - (n - 1) / 2f) * 0.6f, 1.2f, 0f));
                coins.rewardObjects[n - 1] = layout;
            }

            var reward = B.Go<BasketballReward>("Reward", basket, new Vector3(0f, 2f, 0f));
            reward.spriteRenderer = reward.gameObject.AddComponent<SpriteRenderer>();
            reward.coinSprite = B.Sprite("Coin");
            reward.giftSprite = B.Sprite("Gift");
            game.reward = reward;
            game.basket = basket;

            game.basketPositions = new[]
            {
                B.Go("BasketTop", null, new Vector3(5f, 2.5f, 0f)).transform,
                B.Go("BasketMiddle", null, new Vector3(5f, 1f, 0f)).transform,
                B.Go("BasketBottom", null, new Vector3(5f, -0.5f, 0f)).transform,
            };
        }

        /// Three animals standing on the ground off screen, each a ball-shaped body with its skeleton and animations,
        /// and a shadow beside it (sharing a parent, as the shadow follows the animal's local position).
        static void Animals(BasketballGameController game)
        {
            var refs = new AnimationReferenceAsset[animations.Length];
            for (int i = 0; i < refs.Length; i++) refs[i] = B.Asset<AnimationReferenceAsset>(animations[i]);
            var ball = B.Asset<PhysicMaterial>("Ball");
            var fur = B.Asset<PhysicMaterial>("Animal");

            var parent = B.Go("Animals").transform;
            game.animals = new List<BasketballAnimal>();
            for (int i = 0; i < 3; i++)
            {
                var animal = B.Go<BasketballAnimal>("Animal" + (i + 1), parent, new Vector3(-12f - i * 1.8f, -3.5f, 0f));
                animal.rb = animal.gameObject.AddComponent<Rigidbody>();
                animal.rb.isKinematic = true;
                animal.rb.useGravity = false;
                animal.myCollider = animal.gameObject.AddComponent<SphereCollider>();
                animal.ball = ball;
                animal.animal = fur;

                var skeleton = B.Go<SkeletonAnimation>("Skeleton", animal.transform);
                var list = skeleton.gameObject.AddComponent<BasketballAnimalAnimationList>();
                list.skeleton = skeleton;
                list.IdleRef = refs[0]; list.IdleLeftRef = refs[1]; list.IdleRightRef = refs[2]; list.InAirRef = refs[3];
                list.SquatRef = refs[4]; list.WalkLeftRef = refs[5]; list.WalkRightRef = refs[6]; list.HappyRef = refs[7];
                list.SurpriseRef = refs[8]; list.SadRef = refs[9]; list.NeutralRef = refs[10]; list.NodRef = refs[11];
                list.HeadShakeRef = refs[12]; list.RunRightRef = refs[13];
                animal.skeleton = skeleton;
                animal.animList = list;

                var shadow = B.Go<BasketballAnimalShadow>("Shadow" + (i + 1), parent, new Vector3(animal.transform.localPosition.x, -4f, 0f));
                shadow.transformToFollow = animal.transform;
                shadow.gameObject.SetActive(false);
                animal.shadow = shadow.gameObject;

                game.animals.Add(animal);
            }
        }
    }
}
