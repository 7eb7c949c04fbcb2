// Scene "Sequence" (no entry in `enum Scenes`): the memory game. SequenceController makes animals jump in a
// sequence; the player repeats it by tapping the buttons under them (or the animals); coins, score, gift progress.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static partial class SceneBuilders
{
    static class SequenceScene
    {
        // Animals stand at x -4, 0, 4 (the code slides the second and third to -1.33 and 1.33 when the fourth
        // drops in at x 4 from y 8.5). Levels: three animals for the first eight, then four; one more jump every
        // two levels; 5 coins a level. giftLevels and the idle animations are plain choices (no scene gives them).
        static readonly float[] animalX = { -4f, 0f, 4f, 4f };
        static readonly int[] giftLevels = { 3, 6, 9, 12, 15, 18 };
        static readonly string[] idleAnimations = { "Happy", "Wave", "Nod", "LookAround" };
        const int levelCount = 20;

        public static void Build()
        {
            B.SoundController();
            var sequence = B.Go<SequenceController>("SequenceController");
            sequence.gameCamera = B.Camera("Main Camera", new Vector3(0f, 2f, -10f), 5f);
            sequence.transformSky = B.Go<SpriteRenderer>("Sky").transform;
            sequence.levels = new SequenceLevel[levelCount];
            for (int i = 0; i < levelCount; i++)
                sequence.levels[i] = new SequenceLevel { animalCount = i < 8 ? 3 : 4, jumpCount = 2 + i / 2, coins = 5 };
            sequence.giftLevels = giftLevels;
            sequence.animalAnimations = idleAnimations;

            sequence.animals = new Transform[4];
            sequence.animalsSpine = new SkeletonAnimation[4];
            for (int i = 0; i < 4; i++)
            {
                var animal = B.Go("Animal" + i, null, new Vector3(animalX[i], i == 3 ? 8.5f : 0f, 0f));
                var spine = animal.AddComponent<SkeletonAnimation>();
                spine.loop = true;
                spine.AnimationName = "Idle";
                animal.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
                var own = animal.AddComponent<SequenceButton>(); // tapping the animal itself counts as its button
                own.isAnimal = true;
                own.index = i;
                sequence.animals[i] = animal.transform;
                sequence.animalsSpine[i] = spine;

                var button = B.Go<SequenceButton>("Button" + i, null, new Vector3(animalX[i], -1.5f, 0f));
                button.animal = animal.transform;
                button.index = i;
                button.rend = button.gameObject.AddComponent<SpriteRenderer>();
                button.pressedRend = B.Go<SpriteRenderer>("Pressed", button.transform);
                button.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1f);
                if (i == 3)
                {
                    animal.SetActive(false);
                    button.gameObject.SetActive(false);
                    sequence.newButton = button.gameObject;
                }
            }

            B.EventSystem();
            var canvas = B.Canvas("Canvas").transform;
            sequence.canvas = canvas.gameObject;
            sequence.textScore = B.Text("Score", canvas, "0", new Vector2(0f, 450f), new Vector2(300f, 100f));
            var coinsBar = B.Image("CoinsBar", canvas, new Vector2(750f, 450f), new Vector2(300f, 100f)).gameObject.AddComponent<CoinsBar>();
            coinsBar.text = B.Text("Text", coinsBar.transform, "0", Vector2.zero, new Vector2(200f, 80f));
            sequence.coinsBar = coinsBar;
            sequence.rectProgress = B.Ui("Progress", canvas, new Vector2(-850f, 0f), new Vector2(40f, 600f));
            sequence.imgProgress = B.Image("Fill", sequence.rectProgress, Vector2.zero, new Vector2(40f, 600f));
            sequence.imgProgress.fillAmount = 0f;
            sequence.rectAnimal = B.Image("ProgressAnimal", sequence.rectProgress, Vector2.zero, new Vector2(80f, 80f)).rectTransform;
            sequence.tapToStart = B.Text("TapToStart", canvas, "Tap to start", new Vector2(0f, -350f), new Vector2(600f, 100f)).gameObject;
            sequence.backButton = B.Button("Back", canvas, new Vector2(-860f, 440f), new Vector2(140f, 140f), sequence, "Back").gameObject;
            sequence.prefabCoin = B.Prefab(B.Image("Coin", null, Vector2.zero, new Vector2(60f, 60f)).gameObject);
            sequence.prefabCoin.AddComponent<Coin>();
            sequence.prefabGameOverPopup = GameOverPopup();
            sequence.imgFade = B.Image("Fade", canvas, Vector2.zero, new Vector2(1920f, 1080f));
            sequence.imgFade.raycastTarget = false;
        }

        /// The popup GameOver instantiates in the canvas: coins, score, best score, the gift and its light, home and retry.
        static GameObject GameOverPopup()
        {
            var popup = B.Image("GameOverPopup", null, Vector2.zero, new Vector2(1000f, 700f)).gameObject.AddComponent<SequenceGameOver>();
            popup.textCoins = B.Text("Coins", popup.transform, "", new Vector2(0f, 200f), new Vector2(300f, 80f));
            popup.textScore = B.Text("Score", popup.transform, "", new Vector2(0f, 100f), new Vector2(300f, 80f));
            popup.textBestScore = B.Text("BestScore", popup.transform, "", new Vector2(0f, 0f), new Vector2(300f, 80f));
            popup.purpleLight = B.Image("PurpleLight", popup.transform, new Vector2(0f, -100f), new Vector2(300f, 300f)).transform;
            popup.purpleLight.GetComponent<Image>().raycastTarget = false;
            popup.purpleLightSpeed = 30f; // degrees a second: a plain value
            popup.giftGO = B.Image("Gift", popup.transform, new Vector2(0f, -100f), new Vector2(150f, 150f)).gameObject;
            B.Button("Home", popup.transform, new Vector2(-150f, -270f), new Vector2(200f, 120f), popup, "Back");
            B.Button("Retry", popup.transform, new Vector2(150f, -270f), new Vector2(200f, 120f), popup, "Retry");
            return B.Prefab(popup.gameObject);
        }
    }
}
