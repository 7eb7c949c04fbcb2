// Scene 3, Drawing: ColoringController with the picture selection, the pictures (draw area, canvas, coloring parts),
// palette, tools, the draw camera and the save camera (ColoringSave writes Picture<i>.png). Reached from the room's
// games list (World.PlayDrawing); leaves with LoadScene(1).
using UnityEngine;
using UnityEngine.UI;
using Make = Build;

public static partial class SceneBuilders
{
    /// <summary>
    /// Builds the coloring scene and hands every part to one ColoringController through its fields.
    /// Build makes the sound controller, the controller, three cameras and the two brush templates,
    /// then six pictures, each with a draw-area polygon, an outline, a whole-picture canvas and
    /// four tappable parts. Ui then adds the selection screen, the painting screen with its tools
    /// and palette, a message and a fade. The pictures and the painting screen start inactive, so
    /// only the selection screen shows at load. The locks table sizes both the pictures and the
    /// selection buttons, so their indexes match.
    /// </summary>
    static class Drawing
    {
        // Plain choices: six pictures, the last three locked behind a rewarded video ("PictureLocks<i>"); twelve colours.
        static readonly bool[] locks = { false, false, false, true, true, true };
        /// <summary>
        /// Palette order matters: drawColor below takes index 7, so reordering this table changes
        /// the starting colour.
        /// </summary>
        static readonly Color[] colors =
        {
            C(1f, 0f, 0f), C(1f, 0.5f, 0f), C(1f, 0.92f, 0.016f), C(0f, 1f, 0f), C(0f, 0.5f, 0f), C(0f, 1f, 1f),
            C(0f, 0f, 1f), C(0.5f, 0f, 1f), C(1f, 0f, 1f), C(0.6f, 0.3f, 0.1f), C(0.5f, 0.5f, 0.5f), C(0f, 0f, 0f),
        };
        static Color C(float r, float g, float b) => new Color(r, g, b, 1f);

        public static void Build()
        {
            Make.SoundController();
            var cc = new GameObject("ColoringController").AddComponent<ColoringController>();
            cc.drawSize = 20f;  // plain value: brush size in texture pixels
            cc.colorsList = colors;
            cc.drawColor = colors[7];  // the palette mark starts on colour 7 (ColoringPalette)
            // A copy, so changes the controller makes to its locks never touch the static table
            // that Ui reads again to size and show the lock images.
            cc.pictureLocks = (bool[])locks.Clone();

            // Assigned first because the background on the next lines reads cc.gameCamera.
            cc.gameCamera = Make.Camera("Main Camera", new Vector3(0f, 0f, -10f), 5f);
            var background = Make.Go<ColoringBackground>("Background", null, new Vector3(0f, 0f, 5f));
            background.tex = new Texture2D(192, 108);
            background.gameCam = cc.gameCamera;
            // Not tagged MainCamera, like the save camera, so Camera.main stays the game camera.
            cc.drawCamera = Make.Camera("DrawCamera", new Vector3(0f, 0f, -10f), 1f, main: false);
            var saveCamera = Make.Camera("SaveCamera", new Vector3(0f, 0f, -20f), 1f, main: false);
            cc.saveCamera = saveCamera;
            cc.save = saveCamera.gameObject.AddComponent<ColoringSave>();
            cc.save.cam = saveCamera;
            cc.save.imageName = "Picture";

            // Both become inactive templates through Engine.Prefab, to be copied rather than
            // shown.
            cc.prefabDrawCircle = Make.Prefab(Make.Go<SpriteRenderer>("DrawCircle").gameObject);
            cc.prefabDrawRect = Make.Prefab(Make.Go<SpriteRenderer>("DrawRect").gameObject);

            // Each picture: child 0 outline, child 1 the whole canvas (its texture sizes the saved PNG), child 2 the
            // parts that the bucket fills and the brush paints (colliders: unit squares scaled to texture size / 100).
            var canvasTexture = new Texture2D(400, 300);
            // One texture object each; the same instances go to every picture, the canvas at 400 x
            // 300 and each part at a quarter of its area.
            var partTexture = new Texture2D(200, 150);
            int count = locks.Length;
            cc.pictures = new GameObject[count];
            cc.pictureCanvases = new GameObject[count];
            cc.pictureCamSizes = new float[count];
            for (int i = 0; i < count; i++)
            {
                var picture = Make.Go("Picture" + i, null, new Vector3(0f, 0f, 0.5f));
                var area = picture.AddComponent<PictureDrawArea>();
                area.drawAreaCollider = picture.AddComponent<PolygonCollider2D>();
                // A 4 x 3 rectangle centred on the picture, matching the 400 x 300 canvas at
                // texture size / 100.
                area.drawAreaCollider.points = new[] { new Vector2(-2f, -1.5f), new Vector2(2f, -1.5f), new Vector2(2f, 1.5f), new Vector2(-2f, 1.5f) };
                Make.Go("Outline", picture.transform);
                cc.pictureCanvases[i] = Part("DrawCanvas", picture.transform, Vector3.zero, canvasTexture, false);
                var parts = Make.Go("Parts", picture.transform);
                // Part p sits at x = -1 for even p and +1 for odd, y = 0.75 for p < 2 and -0.75
                // otherwise: p = 0 to 3 give the four 2 x 1.5 quadrants of the 4 x 3 area.
                for (int p = 0; p < 4; p++)
                    Part("Part" + p, parts.transform, new Vector3(p % 2 == 0 ? -1f : 1f, p < 2 ? 0.75f : -0.75f, 0f), partTexture, true);
                cc.pictures[i] = picture;
                cc.pictureCamSizes[i] = 2f;  // the 4 x 3 picture fills the screen's height
                picture.SetActive(false);
            }

            Ui(cc);
        }

        /// <summary>
        /// Only the tappable flag differs between the canvas and the parts: the canvas gets no
        /// PolygonCollider2D, so 2D physics hits there can land only on the parts or the picture's
        /// own draw area.
        /// </summary>
        static GameObject Part(string name, Transform parent, Vector3 at, Texture2D texture, bool tappable)
        {
            var go = Make.Go(name, parent, at);
            var part = go.AddComponent<ColoringPart>();
            part.texture = texture;
            part.rend = go.AddComponent<MeshRenderer>();
            if (tappable) go.AddComponent<PolygonCollider2D>();
            return go;
        }

        static void Ui(ColoringController cc)
        {
            var canvas = Make.Canvas("Canvas");
            // Needed with the canvas's raycaster for taps to reach any button.
            Make.EventSystem();
            var ui = canvas.transform;

            // Selection: a button per picture; child 2 is its lock, hidden once unlocked.
            var selection = Make.Ui("Selection", ui, Vector2.zero, new Vector2(1920f, 1080f));
            cc.uiSelection = selection.gameObject;
            cc.pictureButtons = new UnityEngine.UI.Button[locks.Length];
            for (int i = 0; i < locks.Length; i++)
            {
                // Three per row, 500 apart: i = 0, 1, 2 sit at x = -500, 0, 500 with y = 200, and
                // i = 3, 4, 5 repeat those x values at y = -200.
                var button = Make.Button("PictureButton" + i, selection, new Vector2(-500f + 500f * (i % 3), i < 3 ? 200f : -200f), new Vector2(400f, 300f));
                Make.Ui("Thumb", button.transform);
                Make.Ui("Frame", button.transform);
                Make.Image("Lock", button.transform, new Vector2(150f, -100f), new Vector2(100f, 100f)).gameObject.SetActive(locks[i]);
                cc.pictureButtons[i] = button;
            }
            Make.Button("BtnBack", selection, new Vector2(-860f, 440f), new Vector2(140f, 140f), cc, "Back");

            // Painting: tools, palette, Clear, Done (save, leave) and back (save, coins, leave).
            var game = Make.Ui("Game", ui, Vector2.zero, new Vector2(1920f, 1080f));
            cc.uiGame = game.gameObject;
            // The out argument writes the tool's selected mark straight into the controller's
            // field.
            cc.btnBrush = Tool("BtnBrush", game, 200f, cc, "Brush", out cc.goBrush);
            cc.btnBucket = Tool("BtnBucket", game, 0f, cc, "Bucket", out cc.goBucket);
            cc.btnEraser = Tool("BtnEraser", game, -200f, cc, "Eraser", out cc.goEraser);
            Make.Button("BtnClear", game, new Vector2(-800f, -400f), new Vector2(140f, 140f), cc, "Clear");
            Make.Button("BtnDone", game, new Vector2(860f, 440f), new Vector2(140f, 140f), cc, "Done");
            Make.Button("BtnBackGame", game, new Vector2(-860f, 440f), new Vector2(140f, 140f), cc, "BackSelection");
            // Only an image, with no Button, so tapping it calls nothing.
            cc.btnSave = Make.Image("BtnSave", game, new Vector2(700f, 440f), new Vector2(140f, 140f)).gameObject;

            var colorsPanel = Make.Ui("Colors", game, new Vector2(820f, -60f), new Vector2(220f, 660f));
            var grid = colorsPanel.gameObject.AddComponent<GridLayoutGroup>();
            grid.cellSize = new Vector2(100f, 100f);
            grid.spacing = new Vector2(10f, 10f);
            // Two 100-wide columns plus 10 spacing make 210, inside the 220 panel; twelve colours
            // give six rows, 6 x 100 + 5 x 10 = 650, inside 660.
            grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            grid.constraintCount = 2;
            cc.colors = colorsPanel;
            // Made without a parent, then turned into the template that fills the colours panel;
            // its ColoringPalette keeps a reference to its own button.
            var color = Make.Button("Color", null, Vector2.zero, new Vector2(100f, 100f));
            color.gameObject.AddComponent<ColoringPalette>().btn = color;
            cc.prefabColor = Make.Prefab(color.gameObject);
            // Made after the colours panel, so it draws over the cells, and it ignores raycasts so
            // taps pass through to the colour under it.
            var mark = Make.Image("PaletteMark", game, Vector2.zero, new Vector2(120f, 120f));
            mark.raycastTarget = false;
            cc.paletteMark = mark.transform;
            // Hidden only after all its children exist, so they start inactive with it.
            game.gameObject.SetActive(false);

            Make.Image("GlobalMessage", ui, Vector2.zero, new Vector2(800f, 200f)).gameObject.AddComponent<GlobalMessage>();
            // Made last on the canvas so it draws over everything, while letting taps through.
            cc.imgFade = Make.Image("Fade", ui, Vector2.zero, new Vector2(1920f, 1080f));
            cc.imgFade.raycastTarget = false;
        }

        /// A tool button with its "selected" mark.
        static UnityEngine.UI.Button Tool(string name, Transform parent, float y, ColoringController cc, string method, out GameObject mark)
        {
            var button = Make.Button(name, parent, new Vector2(-820f, y), new Vector2(160f, 160f), cc, method);
            // The mark is larger than its 160 button and ignores raycasts, so it never blocks the
            // button's taps.
            var on = Make.Image(name + "On", button.transform, Vector2.zero, new Vector2(180f, 180f));
            on.raycastTarget = false;
            mark = on.gameObject;
            return button;
        }
    }
}
