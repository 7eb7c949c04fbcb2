// Scene 6, Football: FootballController with its camera, music, popups (win with the shirt choice, lose, watch an
// ad to continue) and the level prefabs it picks by SavedData "FootballWins" (teammates, goal, ball, enemies, obstacles).
using System.Collections.Generic;
using System.Globalization;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static partial class SceneBuilders
{
    /// <summary>
    /// Builds the Football scene from code: Build wires the camera, music, controller, confetti and
    /// canvas, and Level turns each layout string into a prefab whose parts come from the helpers
    /// below. The helpers share the static gnome asset, so Build must create it before any enemy is
    /// made.
    /// </summary>
    static class Football
    {
        // One string per level, items "K x y": P teammate, E teammate whose pass sends a running enemy
        // (Player.hasEnemy), G goal, S static barrier, M moving barrier, R rotating obstacle, F follower enemy,
        // V vertical enemy, W sine enemy. The first teammate has the ball. After these levels the code picks at
        // random among the last 15, so there are 15. The layouts are plain choices (no scene gives them).
        static readonly string[] levels =
        {
            "P 0 0|P 8 3|P 8 -3|S 4 -1.5|G 17 0",
            "P 0 0|P 8 0|P 16 2|M 12 -2|G 25 0",
            "P 0 -2|P 8 2|P 16 -2|R 12 0|G 25 0",
            "P 0 0|P 8 3|P 16 -1|S 17 -4|F 20 -5|G 25 0",
            "P 0 0|E 8 2|P 16 -2|G 25 0",
            "P 0 0|P 8 -3|P 16 3|V 12 -4|G 25 0",
            "P 0 0|P 8 2|P 16 0|W 22 0|G 25 0",
            "P 0 0|P 8 3|P 8 -3|P 16 0|S 4 1.5|M 12 -4|G 25 0",
            "P 0 0|P 8 0|P 16 3|P 24 0|R 12 1|F 28 -5|G 33 0",
            "P 0 2|E 8 -2|P 16 2|P 24 -2|V 20 -4|G 33 0",
            "P 0 0|P 8 3|P 16 -3|P 24 0|W 20 2|S 12 0|G 33 0",
            "P 0 0|P 8 -2|E 16 2|P 24 0|M 4 -3|R 20 0|G 33 0",
            "P 0 0|P 8 3|P 16 0|P 24 3|F 14 -5|V 28 -4|G 33 0",
            "P 0 -2|E 8 2|P 16 -2|E 24 2|W 20 0|S 28 0|G 33 0",
            "P 0 0|P 8 3|P 8 -3|P 16 0|P 24 3|M 12 -2|R 20 -1|F 30 -5|G 33 0",
        };

        /// <summary>
        /// Shared skeleton data for every gnome enemy. Enemy reads it, so it must be assigned
        /// before the first Enemy call; otherwise each SkeletonAnimation gets null data.
        /// </summary>
        static SkeletonDataAsset gnome;

        public static void Build()
        {
            B.MusicController();
            B.SoundController();
            var cam = B.Camera("Main Camera", new Vector3(10f, 0f, -10f), 10f); // 10 units ahead of the first teammate
            // The camera component gets the camera and its own AudioSource, which carries the
            // Crowd clip.
            var footballCamera = cam.gameObject.AddComponent<FootballCamera>();
            footballCamera.cam = cam;
            footballCamera.audio = cam.gameObject.AddComponent<AudioSource>();
            footballCamera.audio.clip = B.Clip("Crowd");
            // The music handler owns a separate AudioSource with two soundtracks, kept apart from
            // the camera's crowd source.
            var musicHandler = B.Go<FootballMusicHandler>("FootballMusic");
            musicHandler.musicSource = musicHandler.gameObject.AddComponent<AudioSource>();
            musicHandler.normalSoundtrack = B.Clip("FootballNormal");
            musicHandler.intenseSoundtrack = B.Clip("FootballIntense");

            gnome = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            gnome.name = "Gnome";
            // Durations of the gnome's runs and jumps: plain values (onJumpDone waits for a Complete).
            foreach (var (name, duration) in new[] { ("RunLeft", 0.6f), ("RunRight", 0.6f), ("JumpLeft", 0.8f), ("JumpRight", 0.8f) })
                gnome.animations.Add(new SkeletonDataAsset.AnimationInfo { name = name, duration = duration });

            var controller = B.Go<FootballController>("FootballController");
            // A standalone enemy with no parent, made at the origin with the Horizontal type,
            // which no layout letter produces. Only the prefab copy is stored.
            controller.enemyPrefab = B.Prefab(Enemy(null, "Enemy", Vector3.zero, FootballEnemyType.Horizontal));
            controller.allLevels = new List<GameObject>();
            // Levels are numbered from 1 (i + 1), so the roots are named "Level 1" to "Level 15".
            // The list keeps the order of the levels array.
            for (int i = 0; i < levels.Length; i++) controller.allLevels.Add(Level(i + 1, levels[i]));

            var particles = B.Go<ParticleController>("WinParticles", null, new Vector3(0f, 4f, 0f));
            particles.particles = new List<ParticleSystem>();
            // Three confetti systems are children of the particle controller, which sits 4 units
            // above the origin.
            for (int i = 1; i <= 3; i++) particles.particles.Add(B.Go<ParticleSystem>("Confetti" + i, particles.transform));
            controller.winParticles = particles;

            B.EventSystem();
            var canvas = B.Canvas("Canvas").transform;
            controller.levelText = B.Ui<TextMeshProUGUI>("LevelText", canvas, new Vector2(0f, 480f), new Vector2(400f, 80f));
            // The button calls BackToMenu on the controller by name. It stays hidden here and is
            // stored so that it can be shown later.
            var home = B.Button("Home", canvas, new Vector2(-860f, 440f), new Vector2(140f, 140f), controller, "BackToMenu");
            home.gameObject.SetActive(false); // shown with the win popup
            controller.homeButton = home.gameObject;
            controller.winPopUp = WinPopup(canvas, controller);
            controller.losePopUp = B.Popup(canvas, "LosePopup", Popups.Lose);
            // The Retry and LoseHome buttons sit 150 units left and right of the popup's centre,
            // 200 units down.
            B.Button("Retry", controller.losePopUp.transform, new Vector2(-150f, -200f), new Vector2(200f, 200f), controller, "Reload");
            B.Button("LoseHome", controller.losePopUp.transform, new Vector2(150f, -200f), new Vector2(200f, 200f), controller, "BackToMenu");
            controller.watchAdToContinuePopUp = B.Popup(canvas, "ContinuePopup", Popups.WatchAdToContinue);
            // Both choices call the controller: WatchAd calls TryShowRewardedAd, and NoThanks
            // calls HideShowAdPanel.
            B.Button("WatchAd", controller.watchAdToContinuePopUp.transform, new Vector2(0f, -100f), new Vector2(300f, 150f), controller, "TryShowRewardedAd");
            B.Button("NoThanks", controller.watchAdToContinuePopUp.transform, new Vector2(0f, -280f), new Vector2(200f, 100f), controller, "HideShowAdPanel");
            controller.watchAdToContinuePopUpPurchase = PurchasePopup(canvas, controller);
            B.Image("GlobalMessage", canvas, Vector2.zero, new Vector2(800f, 200f)).gameObject.AddComponent<GlobalMessage>();
            // The fade image covers the whole 1920x1080 reference screen. It starts fully
            // transparent.
            controller.imgFade = B.Image("Fade", canvas, Vector2.zero, new Vector2(1920f, 1080f));
            controller.imgFade.color = new Color(0f, 0f, 0f, 0f);
            // Turning off raycastTarget stops the invisible full-screen image from swallowing taps
            // meant for the buttons under it.
            controller.imgFade.raycastTarget = false;
        }

        /// The win popup: the shirt (FootballTrophies in the canvas), its number and signatures, and the choice buttons.
        static PopupController WinPopup(Transform canvas, FootballController controller)
        {
            // The popup's shirt, number and signatures are driven by a FootballTrophies added to
            // the popup object.
            var popup = B.Popup(canvas, "WinPopup", Popups.Win);
            var trophies = popup.gameObject.AddComponent<FootballTrophies>();
            trophies.shirtImg = B.Image("Shirt", popup.transform, new Vector2(0f, 50f), new Vector2(400f, 400f));
            trophies.shirtNumber = B.Ui<TextMeshProUGUI>("ShirtNumber", trophies.shirtImg.transform, Vector2.zero, new Vector2(200f, 120f));
            var holder = B.Ui("Signatures", trophies.shirtImg.transform).gameObject.AddComponent<SignatureHolder>();
            // The signatures are children of the holder, which is a child of the shirt image, so
            // they move with the shirt.
            holder.signatures = new SignatureData[11]; // one a win, a team's eleven: a plain count
            for (int i = 0; i < holder.signatures.Length; i++)
                holder.signatures[i] = B.Image("Signature" + (i + 1), holder.transform, Vector2.zero, new Vector2(60f, 30f)).gameObject.AddComponent<SignatureData>();
            trophies.signatureHolder = holder;
            // The shirt data is sized by the signature count, so the two stay equal (11 each).
            // Change both together.
            trophies.footballTrophyData = B.FootballShirts(holder.signatures.Length);
            // The three shirt buttons call FootballTrophies, not the controller: previous, next
            // and select.
            B.Button("ShirtPrevious", popup.transform, new Vector2(-350f, 50f), new Vector2(150f, 150f), trophies, "SelectPrevious");
            B.Button("ShirtNext", popup.transform, new Vector2(350f, 50f), new Vector2(150f, 150f), trophies, "SelectNext");
            B.Button("ShirtSelect", popup.transform, new Vector2(0f, -280f), new Vector2(300f, 120f), trophies, "SetTrophySelection");
            controller.trophies = trophies;
            return popup;
        }

        /// The continue popup of the A/B test's D and E types: InitPurchaseRevive shows or hides the children of its
        /// first child by index (0, 2, 3: watch an ad and buy; 4: revive when bought; 1 stays).
        static PopupController PurchasePopup(Transform canvas, FootballController controller)
        {
            var popup = B.Popup(canvas, "ContinuePopupPurchase", Popups.WatchAdToContinuePurchase);
            // The panel must stay the popup's first child. The five objects below are created in
            // the order that gives them child indices 0 to 4: PurchaseWatchAd, PurchaseNoThanks,
            // ReviveForever, RevivePrice, Revive. Reordering them changes what InitPurchaseRevive
            // shows.
            var panel = B.Ui("Panel", popup.transform, Vector2.zero, new Vector2(1000f, 700f));
            B.Button("PurchaseWatchAd", panel, new Vector2(-200f, -100f), new Vector2(300f, 150f), controller, "TryShowRewardedAd");
            B.Button("PurchaseNoThanks", panel, new Vector2(0f, -280f), new Vector2(200f, 100f), controller, "HideShowAdPanel");
            // ReviveForever and Revive both call GetReviveForever on the popup itself, not on the
            // controller.
            B.Button("ReviveForever", panel, new Vector2(200f, -100f), new Vector2(300f, 150f), popup, "GetReviveForever");
            B.Text("RevivePrice", panel, "", new Vector2(200f, -200f), new Vector2(300f, 60f));
            B.Button("Revive", panel, new Vector2(0f, -100f), new Vector2(300f, 150f), popup, "GetReviveForever");
            return popup;
        }

        // ----- levels -----

        static GameObject Level(int number, string layout)
        {
            var root = B.Go("Level " + number);
            // The tag marks the root of each generated level. The enemies group gets its own
            // EnemyHolder tag below.
            root.tag = "GeneratedLevel";
            var level = root.AddComponent<FootballLevel>();
            var players = B.Go("Players", root.transform).transform;
            var obstacles = B.Go("Obstacles", root.transform).transform;
            var enemies = B.Go("Enemies", root.transform);
            enemies.tag = "EnemyHolder";
            // Running counters for child names. Pre-increment gives Player1, Player2, … and
            // Enemy1, Enemy2, … in the order the items appear.
            int teammates = 0, foes = 0;
            foreach (var item in layout.Split('|'))
            {
                // Take "S 4 -1.5": it splits into ["S", "4", "-1.5"], giving at = (4, -1.5, 0) and
                // a static barrier under Obstacles. An item with fewer than three fields throws
                // here.
                var p = item.Split(' ');
                // InvariantCulture makes "-1.5" parse with a dot as the decimal mark on any device
                // locale.
                var at = new Vector3(float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture), 0f);
                // An unknown letter matches no case, so its item is parsed but adds nothing.
                switch (p[0])
                {
                    case "P":
                    case "E":
                        var player = Teammate(players, "Player" + ++teammates, at);
                        // The running-enemy settings apply only to E items. P teammates keep the
                        // component's defaults.
                        if (p[0] == "E") { player.hasEnemy = true; player.enemySpeed = 6f; player.enemyDelay = 0.5f; } // plain values
                        // The first P or E in the string, not the one with the smallest x, becomes
                        // level.player. The single ball is placed at that teammate's position.
                        if (level.player == null)
                        {
                            level.player = player;
                            // The ball hangs on the level root, not under Players.
                            Ball(root.transform, at);
                        }
                        break;
                    case "G": Goal(root.transform, at); break;
                    case "S": StaticBarrier(obstacles, at); break;
                    case "M": MovingBarrier(obstacles, at); break;
                    case "R": RotatingObstacle(obstacles, at); break;
                    // F, V and W share one foe counter. In "F 28 -5", for example, the enemy is
                    // named after how many foes came before it, plus one.
                    case "F": Enemy(enemies.transform, "Enemy" + ++foes, at, FootballEnemyType.Follower); break;
                    case "V": Enemy(enemies.transform, "Enemy" + ++foes, at, FootballEnemyType.Vertical); break;
                    case "W": Enemy(enemies.transform, "Enemy" + ++foes, at, FootballEnemyType.Sine); break;
                }
            }
            return B.Prefab(root);
        }

        /// <summary>
        /// The asset's name and animationName are the same string. Teammates pass no skeleton data;
        /// enemies pass gnome.
        /// </summary>
        static AnimationReferenceAsset Ref(string animation, SkeletonDataAsset data = null)
        {
            var asset = ScriptableObject.CreateInstance<AnimationReferenceAsset>();
            asset.name = animation;
            asset.animationName = animation;
            asset.skeletonDataAsset = data;
            return asset;
        }

        /// A teammate: tapped through its box, turned by AnimalAnimationsList's idles, wearing an adult's skin
        /// (FootballController.SetAnimalSkins); its trigger "BallZone" gives control back when the ball arrives.
        static Player Teammate(Transform parent, string name, Vector3 at)
        {
            var go = B.Go(name, parent, at);
            // The 2x3 box is the teammate's tap area. The separate BallZone child below handles
            // the ball.
            go.AddComponent<BoxCollider2D>().size = new Vector2(2f, 3f);
            var skeleton = go.AddComponent<SkeletonAnimation>();
            var animations = go.AddComponent<AnimalAnimationsList>();
            animations.skeletonAnimation = skeleton;
            animations.IdleRef = Ref("Idle");
            animations.IdleLeftRef = Ref("IdleLeft");
            animations.IdleRightRef = Ref("IdleRight");
            var sorter = go.AddComponent<AnimalSorter>();
            sorter.meshRenderer = go.GetComponent<MeshRenderer>();
            var player = go.AddComponent<Player>();
            player.animationsList = animations;
            player.sorter = sorter;
            // The zone is a child trigger with radius 1, found by its BallZone tag.
            var zone = B.Go<CircleCollider2D>("BallZone", go.transform);
            zone.gameObject.tag = "BallZone";
            zone.isTrigger = true;
            zone.radius = 1f;
            return player;
        }

        static void Goal(Transform parent, Vector3 at)
        {
            var goal = B.Go<Goal>("Goal", parent, at);
            // The box is 6 units high. The top and bottom markers at ±2.5 sit half a unit inside
            // its edges.
            goal.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(3f, 6f);
            goal.maxTopPos = B.Go("TopPos", goal.transform, new Vector3(0f, 2.5f, 0f)).transform;
            goal.minBotPos = B.Go("BotPos", goal.transform, new Vector3(0f, -2.5f, 0f)).transform;
        }

        static void Ball(Transform parent, Vector3 at)
        {
            var go = B.Go("Ball", parent, at);
            go.tag = "Ball";
            var ball = go.AddComponent<Ball>();
            // The ball's own collider is a 0.5-radius trigger. It touches things through trigger
            // events rather than physical contact.
            ball.circleCollider = go.AddComponent<CircleCollider2D>();
            ball.circleCollider.isTrigger = true;
            ball.circleCollider.radius = 0.5f;
            // In Unity 2D, trigger events need a Rigidbody2D on one side. Making it kinematic
            // keeps physics from moving the ball.
            go.AddComponent<Rigidbody2D>().isKinematic = true;
            ball.trail = go.AddComponent<TrailRenderer>();
            ball.sprite = B.Go<SpriteRenderer>("Sprite", go.transform).gameObject;
            ball.glareSpriteRenderer = B.Go<SpriteRenderer>("Glare", go.transform);
            ball.shadowSpriteRenderer = B.Go<SpriteRenderer>("Shadow", go.transform);
            ball.kickParticles = B.Go<ParticleSystem>("KickParticles", go.transform);
        }

        /// A gnome: the enemy that takes the ball. Its tag keeps its own and its fellows' colliders out of CheckForJump.
        static GameObject Enemy(Transform parent, string name, Vector3 at, FootballEnemyType type)
        {
            var go = B.Go(name, parent, at);
            go.tag = "Enemy";
            // A 1.5x2 trigger box. The Enemy tag set just above is what the class comment refers
            // to.
            var box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(1.5f, 2f);
            var skeleton = go.AddComponent<SkeletonAnimation>();
            skeleton.skeletonDataAsset = gnome;
            var animations = go.AddComponent<GnomeAnimationsList>();
            animations.skeletonAnimation = skeleton;
            animations.runLeftRef = Ref("RunLeft", gnome);
            animations.runRightRef = Ref("RunRight", gnome);
            animations.jumpLeftRef = Ref("JumpLeft", gnome);
            animations.jumpRightRef = Ref("JumpRight", gnome);
            var sorter = go.AddComponent<AnimalSorter>();
            sorter.meshRenderer = go.GetComponent<MeshRenderer>();
            var enemy = go.AddComponent<Enemy>();
            enemy.type = type;
            enemy.animationsList = animations;
            enemy.sorter = sorter;
            // The ball target is a child 0.8 left and 0.6 below the gnome's origin, so it moves
            // with the gnome.
            enemy.ballTarget = B.Go("BallTarget", go.transform, new Vector3(-0.8f, -0.6f, 0f)).transform;
            return go;
        }

        static void Obstacle(GameObject go, Vector2 size)
        {
            // Every barrier and rotating bar goes through here, so all of them share the Obstacle
            // tag and a trigger box.
            go.tag = "Obstacle";
            var box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = size;
        }

        static void StaticBarrier(Transform parent, Vector3 at)
        {
            // The object keeps the name StaticBarier, spelled as the component's class name.
            var go = B.Go("StaticBarier", parent, at);
            go.AddComponent<StaticBarier>();
            Obstacle(go, new Vector2(1f, 2f));
        }

        /// Its pivot (the obstacle itself, paused when the ball hits it) goes up by `amplitude` and back.
        static void MovingBarrier(Transform parent, Vector3 at)
        {
            var barrier = B.Go<MovingBarier>("MovingBarier", parent, at);
            barrier.pivot = B.Go("Pivot", barrier.transform);
            // The collider goes on the Pivot child rather than the barrier root, so it is the
            // pivot that carries the hit area.
            Obstacle(barrier.pivot, new Vector2(1f, 2f));
            barrier.speed = 2f; // plain values
            barrier.amplitude = 4f;
            // iTween's easeInOutSine slows the pivot at both ends of its 4-unit run, at speed 2.
            barrier.easeType = iTween.EaseType.easeInOutSine;
        }

        static void RotatingObstacle(Transform parent, Vector3 at)
        {
            var obstacle = B.Go<RotatingObstacle>("RotatingObstacle", parent, at);
            // The 4x0.6 hit box sits on the Bar child. The RotatingObstacle component is on the
            // parent.
            Obstacle(B.Go("Bar", obstacle.transform), new Vector2(4f, 0.6f));
        }
    }
}
