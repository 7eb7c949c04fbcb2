// Scene 2, Jumper: JumperControllerV2 with its animal, camera, platform/coin/gift/checkpoint/obstacle prefabs,
// background, popups and UI. Reached from the room's games list (World.PlayJumperV2); leaves with LoadScene(1).
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Make = Build;

public static partial class SceneBuilders
{
    static class Jumper
    {
        public static void Build()
        {
            Make.SoundController();
            var jc = new GameObject("JumperController").AddComponent<JumperControllerV2>();
            // gridHeight - 4 rows are made at the start and the score is gridTotalIndex - 7: 10 rows start it at 0.
            jc.gridHeight = 10;
            // Everything moves down by repositionDistance when animalY drops by gridHeight: 10 rows of 6 units.
            jc.repositionDistance = jc.gridHeight * jc.platformSpacing;
            jc.jumpHeight = 3f;           // plain value
            jc.smoothTime = jc.jumperSmoothTime;
            jc.leftObstacleSpawn = -20f;  // just off the camera's sides (half width 17.8)
            jc.rightObstacleSpawn = 20f;
            // One distance per gift level (World.toyCount - 2 levels); plain values, 10 rows more each level.
            jc.levelDistances = new int[World.toyCount - 2];
            for (int i = 0; i < jc.levelDistances.Length; i++) jc.levelDistances[i] = 20 + 10 * i;
            jc.transformsToReposition = new List<Transform>();
            jc.clipGift = Make.Clip("JumperGift");
            jc.clipJump = new[] { Make.Clip("JumperJump") };

            // The camera starts where it follows the animal to (jumperY + 2 at z -6); JumperCamera fits 4:3 screens only.
            var cam = Make.Camera("Main Camera", new Vector3(0f, 6f, -6f), 10f);
            jc.gameCamera = cam;
            var jumperCam = cam.gameObject.AddComponent<JumperCamera>();
            jumperCam.mainCam = cam;
            jumperCam.groundObj = Make.Go("Ground", null, new Vector3(0f, -1f, 0f)).transform;
            jc.transformSky = Make.Go("Sky", cam.transform, new Vector3(0f, 0f, 30f)).transform;
            jc.matSky = Make.Asset<Material>("JumperSky");
            jc.skyGradient = new Gradient();

            // The animal: tag "Player"; its trigger (above the feet) meets the obstacles, which JumperAnimal handles.
            var animal = Make.Go("Animal");
            animal.tag = "Player";
            animal.AddComponent<Rigidbody2D>().isKinematic = true;
            var body = animal.AddComponent<CircleCollider2D>();
            body.isTrigger = true;
            body.radius = 0.5f;
            body.offset = new Vector2(0f, 1f);
            animal.AddComponent<JumperAnimal>();
            var skeleton = Make.Go<SkeletonAnimation>("AnimalSkeleton", animal.transform);
            skeleton.loop = true;
            skeleton.AnimationName = "Idle";
            jc.animal = animal.transform;
            jc.skelAnim = skeleton;

            // Platforms: [0] normal, [1] collapsing, [2] broken, [3] fake. The path takes any but the last, a coin
            // never sits on [3], and SD "JumperPlatforms" lets in one more kind every 20 rows.
            jc.prefabsPlatform = new[]
            {
                Platform("PlatformNormal"),
                Platform("PlatformCollapsing", collapsing: true),
                Platform("PlatformBroken", broken: true),
                Platform("PlatformFake", fake: true),
            };
            jc.prefabCoin = Make.Prefab(Make.Go<JumperCoinV2>("Coin").gameObject);
            jc.prefabGiftBox = Make.Prefab(Make.Go<JumperEffectV2>("GiftBox").gameObject);
            jc.prefabFXGiftBox = Make.Prefab(Make.Go("FXGiftBox"));
            var checkpoint = Make.Go("Checkpoint");
            Make.Go<TextMesh>("CheckpointLabel", checkpoint.transform);
            jc.prefabCheckpoint = Make.Prefab(checkpoint);
            var poof = Make.Prefab(Make.Go("FXObstacle"));
            // Obstacles by distance: [0] below 90 rows, [1] below 170, [2] beyond (plain choice of kinds).
            jc.obstaclePrefabs = new[]
            {
                Obstacle("ObstacleBalloon", JumperObstacleType.Balloon, poof),
                Obstacle("ObstacleMeteor", JumperObstacleType.Meteor, poof),
                Obstacle("ObstacleMeteorBig", JumperObstacleType.Meteor, poof),
            };

            // Parallax background: one chunk of two layers (plain distances).
            var chunk = Make.Go<BackgroundChunk>("BackgroundChunk");
            chunk.layers = new[] { new BackgroundLayer { distance = 0.5f, distanceFromCam = 25f }, new BackgroundLayer { distance = 0.8f, distanceFromCam = 30f } };
            Make.Go("BackgroundFar", chunk.transform);
            Make.Go("BackgroundNear", chunk.transform);

            Ui(jc);
        }

        static GameObject Platform(string name, bool fake = false, bool broken = false, bool collapsing = false)
        {
            var go = Make.Go(name);
            var p = go.AddComponent<JumperPlatformV2>();
            p.isFake = fake;
            p.isBroken = broken;
            p.isCollapsing = collapsing;
            // Child 0: the piece that JumperPlatformV2.Start sets drifting off side platforms (trigger + body). Its
            // collider is off: the animal's trigger is for obstacles only, which Unity's layer matrix would ensure.
            Make.Go<BoxCollider2D>(name + "Piece", go.transform).enabled = false;
            if (collapsing)
            {
                p.collapseTime = 1.5f;  // plain value: seconds an animal may stand on it
                p.brokenParts = new Rigidbody2D[3];
                for (int i = 0; i < 3; i++)
                {
                    p.brokenParts[i] = Make.Go<Rigidbody2D>(name + "Part" + i, go.transform, new Vector3(i - 1f, 0f, 0f));
                    p.brokenParts[i].isKinematic = true;
                }
            }
            return Make.Prefab(go);
        }

        static GameObject Obstacle(string name, JumperObstacleType type, GameObject poof)
        {
            var go = Make.Go(name);
            var o = go.AddComponent<JumperObstacle>();
            o.obstacleType = type;
            o.particlePrefab = poof;
            o.pivot = Make.Go(name + "Pivot", go.transform);
            var hit = go.AddComponent<CircleCollider2D>();
            hit.isTrigger = true;
            hit.radius = 1f;
            return Make.Prefab(go);
        }

        static void Ui(JumperControllerV2 jc)
        {
            var canvas = Make.Canvas("Canvas");
            jc.canvas = canvas.gameObject;
            jc.uiRaycaster = canvas.GetComponent<GraphicRaycaster>();
            jc.uiEventSystem = Make.EventSystem();
            var ui = canvas.transform;

            // Side buttons: found by tag in the controller's own raycast, not by a Button.
            jc.btnLeft = Make.Image("BtnLeft", ui, new Vector2(-700f, -380f), new Vector2(300f, 300f)).gameObject;
            jc.btnLeft.tag = "Left";
            jc.btnRight = Make.Image("BtnRight", ui, new Vector2(700f, -380f), new Vector2(300f, 300f)).gameObject;
            jc.btnRight.tag = "Right";
            jc.backButton = Make.Button("BtnBack", ui, new Vector2(-860f, 440f), new Vector2(140f, 140f), jc, "Back").gameObject;
            jc.textStartGame = Make.Text("TapToStart", ui, "Tap to start", new Vector2(0f, -100f), new Vector2(600f, 100f)).gameObject;
            jc.textScore = Make.Text("Score", ui, "0", new Vector2(0f, 450f), new Vector2(300f, 100f));

            var bar = Make.Image("CoinsBar", ui, new Vector2(760f, 450f), new Vector2(300f, 100f)).gameObject.AddComponent<CoinsBar>();
            bar.text = Make.Text("CoinsText", bar.transform, "0", Vector2.zero, new Vector2(200f, 80f));
            jc.coinsBar = bar;
            var fxCoin = Make.Image("FXCoin", null, Vector2.zero, new Vector2(60f, 60f));
            fxCoin.gameObject.AddComponent<Coin>();
            jc.prefabFXCoin = Make.Prefab(fxCoin.gameObject);

            // Progress bar: the animal and the next gift ride up from its bottom.
            var progress = Make.Ui("Progress", ui, new Vector2(-880f, 0f), new Vector2(40f, 600f));
            jc.uiProgress = progress.gameObject;
            jc.rectProgress = Make.Image("ProgressBar", progress, Vector2.zero, new Vector2(40f, 600f)).rectTransform;
            jc.rectAnimal = Marker("ProgressAnimal", jc.rectProgress);
            jc.rectGiftBox = Marker("ProgressGift", jc.rectProgress);

            jc.watchAdPopUp = Make.Popup(ui, "WatchAdPopup", Popups.WatchAdToContinue, 900f);
            Make.Button("BtnContinueAd", jc.watchAdPopUp.transform, new Vector2(0f, -150f), new Vector2(360f, 140f), jc, "ShowAd");
            Make.Button("BtnContinueClose", jc.watchAdPopUp.transform, new Vector2(380f, 280f), new Vector2(120f, 120f), jc, "UserHideWatchAddPopUp");

            // The AB-test variant: InitPurchaseRevive shows children 0, 2, 3 of its panel, or only 4 once Revive is bought.
            jc.watchAdPopUpPurchase = Make.Popup(ui, "WatchAdPopupPurchase", Popups.WatchAdToContinuePurchase, 900f);
            var panel = Make.Ui("RevivePanel", jc.watchAdPopUpPurchase.transform, Vector2.zero, new Vector2(900f, 700f));
            Make.Button("BtnReviveAd", panel, new Vector2(-200f, -150f), new Vector2(300f, 140f), jc, "ShowAd");
            Make.Button("BtnReviveClose", panel, new Vector2(380f, 280f), new Vector2(120f, 120f), jc, "UserHideWatchAddPopUp");
            Make.Button("BtnReviveBuy", panel, new Vector2(200f, -150f), new Vector2(300f, 140f), jc.watchAdPopUpPurchase, "GetReviveForever");
            Make.Text("RevivePrice", panel, "", new Vector2(200f, -250f), new Vector2(300f, 60f));
            Make.Button("BtnReviveFree", panel, new Vector2(0f, -150f), new Vector2(300f, 140f), jc.watchAdPopUpPurchase, "GetReviveForever");

            jc.winPopUp = GameOver("WinPopup", ui, Popups.Win, jc);
            jc.losePopUp = GameOver("LosePopup", ui, Popups.Lose, jc);
            var particles = Make.Go<ParticleController>("WinParticles", ui);
            particles.particles = new List<ParticleSystem> { Make.Go<ParticleSystem>("WinParticlesLeft", particles.transform), Make.Go<ParticleSystem>("WinParticlesRight", particles.transform) };
            jc.winParticles = particles;

            Make.Image("GlobalMessage", ui, Vector2.zero, new Vector2(800f, 200f)).gameObject.AddComponent<GlobalMessage>();
            jc.imgFade = Make.Image("Fade", ui, Vector2.zero, new Vector2(1920f, 1080f));
            jc.imgFade.raycastTarget = false;
        }

        static RectTransform Marker(string name, RectTransform bar)
        {
            var rt = Make.Image(name, bar, Vector2.zero, new Vector2(80f, 80f)).rectTransform;
            rt.anchorMin = rt.anchorMax = new Vector2(0.5f, 0f);
            return rt;
        }

        /// Win or lose: the reward data (PopupController) and the result panel (JumperGameOverV2); home and retry.
        static PopupController GameOver(string name, Transform parent, Popups type, JumperControllerV2 jc)
        {
            var popup = Make.Popup(parent, name, type, 900f);
            var panel = Make.Ui(name + "Panel", popup.transform, Vector2.zero, new Vector2(900f, 700f)).gameObject.AddComponent<JumperGameOverV2>();
            panel.textScore = popup.jumperScore = Make.Text(name + "Score", panel.transform, "", new Vector2(0f, 150f), new Vector2(400f, 100f));
            panel.textBestScore = Make.Text(name + "Best", panel.transform, "", new Vector2(0f, 50f), new Vector2(400f, 80f));
            panel.textCoins = Make.Text(name + "Coins", panel.transform, "", new Vector2(0f, -40f), new Vector2(400f, 80f));
            panel.purpleLight = Make.Image(name + "Light", panel.transform, new Vector2(0f, 150f), new Vector2(500f, 500f)).transform;
            panel.purpleLight.GetComponent<Image>().raycastTarget = false;
            panel.purpleLightSpeed = 30f;  // plain value, degrees per second
            panel.giftGO = Make.Image(name + "Gift", panel.transform, new Vector2(250f, 150f), new Vector2(150f, 150f)).gameObject;
            Make.Button("Btn" + name.Replace("Popup", "") + "Home", panel.transform, new Vector2(-180f, -250f), new Vector2(250f, 140f), jc, "Back");
            Make.Button("Btn" + name.Replace("Popup", "") + "Retry", panel.transform, new Vector2(180f, -250f), new Vector2(250f, 140f), jc, "Restart");
            return popup;
        }
    }
}
