// Scene 7, Torvilor: the Fenrefen dress-up (P001Scene). The scene holds the camera, GameView (the models' places
// and the particles), GameUI (home, next, Loading_bg), the coins bar of P001Controller and PopupUI; the scroll bars,
// their cells, the two models, the dialogs and the effects are prefabs the code loads from Resources.
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Make = Build;

public static partial class SceneBuilders
{
    static class Torvilor
    {
        /// The categories of the bar, as P001Scene lists them.
        static readonly string[] categories = { "p001_hair", "p001_hat", "p001_top", "p001_tail", "p001_waist", "p001_wing", "p001_dress", "p001_mask", "p001_shoes", "p001_neck" };
        /// The models' animations: ModelConfig's, P001Scene's dress-up and show ones. Each lasts 1 s (a plain choice).
        static readonly string[] animations = { "aniIdle", "aniWait", "aniClick", "aniSmile", "aniNod", "aniFunnyface002", "aniFunnyface005", "aniHair", "aniLookup", "aniSalute", "aniWow", "aniShow01", "aniShow02" };
        /// The particles P001Scene finds in GameView.
        static readonly string[] particles = { "cloth", "npc_rank", "dress", "head", "waist", "mask", "shoes", "wing", "npc_p001", "p001_finish" };

        public static void Build()
        {
            var cam = Make.Camera("Main Camera", new Vector3(0, 0, -10), 5.4f); // 100 px a unit
            cam.gameObject.AddComponent<Physics2DRaycaster>(); // taps on the model's collider
            Make.EventSystem();
            var sounds = Make.Go<SoundController>("SoundController");
            sounds.source = sounds.gameObject.AddComponent<AudioSource>();
            sounds.sounds = Enum.GetNames(typeof(Sounds)).Select(n => new Sound { name = n, clips = new[] { Make.Clip(n) } }).ToArray();

            var view = Make.Go("GameView");
            foreach (var name in particles) Make.Go<ParticleSystem>(name, view.transform, new Vector3(-1, 0, -1));
            Make.Go("fenrefen", view.transform, new Vector3(-1, -0.5f, 0));
            Make.Go("fenrefen_m", view.transform, new Vector3(-1, -0.5f, 0));

            var ui = CameraCanvas("GameUI", cam, 0).transform;
            Make.Image("home", ui, new Vector2(-860, 440), new Vector2(140, 140));
            Make.Image("next", ui, new Vector2(-860, -440), new Vector2(140, 140));
            Make.Image("Loading_bg", ui, default, new Vector2(1920, 1080)).color = new Color(0, 0, 0, 0);
            Coins(cam);
            Make.Canvas("PopupUI", 10);
            Make.Go<P001Scene>("P001Scene");

            NpcPrefabs();
            Engine.AddResource("Prefabs/ScrollUI", ScrollUi());
            Engine.AddResource("Prefabs/ScrollItemUtil01", Cell("ScrollItemUtil01"));
            Engine.AddResource("Prefabs/ScrollItemUtil02", Cell("ScrollItemUtil02"));
            Engine.AddResource("Prefabs/MiniStore_Starter", Store());
            Engine.AddResource("Prefabs/ask", Dialog<Ask>("ask", null));
            Engine.AddResource("Prefabs/leave", Dialog<Leave>("leave", "content"));
            Engine.AddResource("Particles/linshi/common/unlock", Make.Prefab(Make.Go<ParticleSystem>("unlock").gameObject));
        }

        /// The models "Prefabs/Npc/fenrefen" (human) and "fenrefen_m" (mermaid), the effects their dresses add and
        /// the dress images their slots load (the room's NPC uses the same models).
        public static void NpcPrefabs()
        {
            var data = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            data.name = "fenrefen";
            data.animations.AddRange(animations.Select(n => new SkeletonDataAsset.AnimationInfo { name = n }));
            data.skins.Add("fenrefen"); // the hair items put on the skins "01".."36"
            data.skins.AddRange(Enumerable.Range(1, 36).Select(i => i.ToString("D2")));
            foreach (var category in categories)
            {
                var slots = DressConfig.Tem(category).slotNames.Split('#');
                if (slots[0] == "") continue;
                data.slots.AddRange(slots.Select(s => new SkeletonDataAsset.SlotInfo { name = s }));
                // Every item has an image for each slot of its category (a plain choice), as Model.getSlotFile names it.
                int count = int.Parse(ScrollCategoryConfig.Tem(category).itemsCount.Split('+')[0]);
                string folder = "Sprites/P001/girls/" + (slots.Length > 1 ? category.Split('_')[1] + "/" : "");
                foreach (var slot in slots)
                {
                    Texture(folder + slot + "/cloth_fenrefen_" + slot);
                    Texture(folder + slot + "/cloth_fenrefen_m_" + slot);
                    for (int i = 1; i <= count; i++) Texture(folder + slot + "/cloth" + i.ToString("D3") + "_" + slot);
                }
            }
            foreach (var model in new[] { "fenrefen", "fenrefen_m" })
            {
                var go = new GameObject(model);
                var skeleton = go.AddComponent<SkeletonAnimation>();
                skeleton.skeletonDataAsset = data;
                skeleton.initialSkinName = "fenrefen";
                // The body's outline, 4 x 9 units around the model's origin (a plain shape).
                go.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-2, -4.5f), new Vector2(2, -4.5f), new Vector2(2, 4.5f), new Vector2(-2, 4.5f) };
                go.AddComponent<Model>().m_modelName = model;
                Engine.AddResource("Prefabs/Npc/" + model, Make.Prefab(go));
            }
            foreach (var effect in EffectConfig.Dic().Values)
            {
                var go = new GameObject(effect.path.Substring(effect.path.LastIndexOf('/') + 1));
                go.AddComponent<SkeletonAnimation>();
                Engine.AddResource(effect.path, Make.Prefab(go));
            }
        }

        static void Texture(string path) => Engine.AddResource(path, Resources.Load<Texture2D>(path));

        static Canvas CameraCanvas(string name, Camera cam, int sortingOrder)
        {
            var canvas = Make.Canvas(name, sortingOrder);
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = cam;
            return canvas;
        }

        /// P001Controller with its coins bar and coin popups, on a canvas of its own above GameUI: the controller
        /// hides it unless the AB test gives type D or E.
        static void Coins(Camera cam)
        {
            var canvas = CameraCanvas("P001Controller", cam, 1);
            var controller = canvas.gameObject.AddComponent<P001Controller>();
            controller.canvas = canvas.gameObject;
            var image = Make.Image("CoinsBar", canvas.transform, new Vector2(-560, 460), new Vector2(260, 90));
            var bar = controller.coinsBar = image.gameObject.AddComponent<CoinsBar>();
            bar.text = Make.Text("Text", image.transform, "0");
            bar.addCoinsButton = Make.Button("addCoins", image.transform, new Vector2(150, 0), new Vector2(70, 70), controller, "OpenWatchAdGetCoinsPopup");
            bar.lerpColor = image.gameObject.AddComponent<LerpColor>();
            bar.lerpColor.image = image;
            bar.lerpScale = image.gameObject.AddComponent<LerpScale>();
            controller.inputBlock = Make.Image("inputBlock", canvas.transform, default, new Vector2(1920, 1080));
            controller.inputBlock.color = new Color(0, 0, 0, 0);
            controller.watchAdGetCoinsPopup = CoinsPopup("watchAdGetCoinsPopup", canvas.transform, Popups.WatchAdGetCoins);
            controller.watchAdGetCoinsPopupPurchase = CoinsPopup("watchAdGetCoinsPopupPurchase", canvas.transform, Popups.WatchAdGetCoinsPurchase);
            var coin = Make.Ui<Image>("Coin", null, default, new Vector2(60, 60));
            coin.gameObject.AddComponent<Coin>();
            controller.prefabCoin = Make.Prefab(coin.gameObject);
        }

        /// A coin popup: close, watch a video, buy the Gold product; the plain one also has the two "x2" children
        /// PopupController shows for a double reward (children 3 and 4).
        static PopupController CoinsPopup(string name, Transform parent, Popups type)
        {
            var popup = Make.Image(name, parent, default, new Vector2(900, 600)).gameObject.AddComponent<PopupController>();
            popup.popupType = type;
            Make.Button("close", popup.transform, new Vector2(400, 250), new Vector2(100, 100), popup, "Close");
            Make.Button("watch", popup.transform, new Vector2(-180, -180), new Vector2(300, 120), popup, "ButtonPress");
            Make.Button("buy", popup.transform, new Vector2(180, -180), new Vector2(300, 120), popup, "GetMaxCoin");
            if (type == Popups.WatchAdGetCoins)
            {
                Make.Image("x2", popup.transform, new Vector2(-180, -80), new Vector2(80, 80));
                Make.Text("x2Text", popup.transform, "x2", new Vector2(-120, -80));
            }
            popup.gameObject.SetActive(false);
            return popup;
        }

        /// "Prefabs/ScrollUI": the right-hand panel RightUI2 with the category bar a001 and the items bar c001, the
        /// back button that folds the panel, and the layer the dragged icons move on.
        static GameObject ScrollUi()
        {
            var root = Make.Ui("ScrollUI", null, default, new Vector2(1920, 1080));
            root.gameObject.AddComponent<ScrollBaseLayer>();
            var right = Make.Ui("Screen_Right", root);
            Make.Ui("RightUI1", right);
            var layer = Make.Ui("RightUI2", right, new Vector2(600, 0));
            Bar("a001", "categoryScroll", layer, new Vector2(250, 0), 170, 1);
            Bar("c001", "itemsScroll", layer, new Vector2(-50, 0), 340, 2);
            Make.Image("close", layer, new Vector2(-250, 500), new Vector2(100, 100));
            Make.Image("back", layer, new Vector2(-250, 500), new Vector2(100, 100));
            Make.Ui("draglayer", Make.Ui("Screen_Center", root), default, new Vector2(1920, 1080));
            return Make.Prefab(root.gameObject);
        }

        /// A bar `name` of cells scrolled up and down: "Parent" (the ScrollRect, its own viewport) holds the grid
        /// `content`, and "Scrollbar" is its vertical scrollbar. Cells are 150 px with 10 px between (a plain size).
        static void Bar(string name, string content, Transform parent, Vector2 at, float width, int columns)
        {
            const float height = 940;
            var bar = Make.Ui(name, parent, at, new Vector2(width, height));
            var view = Make.Ui("Parent", bar, default, new Vector2(width, height));
            var grid = Make.Ui(content, view);
            grid.anchorMin = new Vector2(0, 1);
            grid.anchorMax = Vector2.one;
            grid.pivot = new Vector2(0.5f, 1);
            grid.sizeDelta = new Vector2(0, height);
            grid.anchoredPosition = Vector2.zero;
            var layout = grid.gameObject.AddComponent<GridLayoutGroup>();
            layout.cellSize = new Vector2(150, 150);
            layout.spacing = new Vector2(10, 10);
            layout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            layout.constraintCount = columns;
            grid.gameObject.AddComponent<FitGrid>();
            var scroll = view.gameObject.AddComponent<ScrollRect>();
            scroll.content = grid;
            scroll.horizontal = false;
            scroll.movementType = ScrollRect.MovementType.Clamped;
            scroll.verticalScrollbar = Make.Ui<Scrollbar>("Scrollbar", bar, new Vector2(width / 2 + 15, 0), new Vector2(20, height));
        }

        /// Stands in for the content size fitter of a bar's grid: keeps the grid as tall as its rows.
        class FitGrid : MonoBehaviour
        {
            void LateUpdate()
            {
                var grid = GetComponent<GridLayoutGroup>();
                var rect = (RectTransform)transform;
                int cells = 0;
                foreach (Transform child in transform) if (child.gameObject.activeSelf) cells++;
                int rows = (cells + grid.constraintCount - 1) / grid.constraintCount;
                rect.sizeDelta = new Vector2(rect.sizeDelta.x, Mathf.Max(0, rows * (grid.cellSize.y + grid.spacing.y) - grid.spacing.y));
            }
        }

        /// A cell of the bars (ScrollItemUtil's children; the overlays start hidden).
        static GameObject Cell(string name)
        {
            var root = Make.Ui(name, null, default, new Vector2(150, 150));
            root.gameObject.AddComponent<ScrollItemUtil>();
            root.gameObject.AddComponent<DragScrollRect>();
            Make.Image("bg", root, default, new Vector2(150, 150));
            Make.Image("icon", root, default, new Vector2(120, 120));
            foreach (var overlay in new[] { "lock", "video", "price", "new", "selected" })
            {
                var image = Make.Image(overlay, root, new Vector2(40, -40), new Vector2(60, 60));
                if (overlay == "price") Make.Text("Text", image.transform);
                image.gameObject.SetActive(false);
            }
            return Make.Prefab(root.gameObject);
        }

        /// "Prefabs/MiniStore_Starter": the suit's store, with the place of the model it shows.
        static GameObject Store()
        {
            var root = Make.Ui("MiniStore_Starter", null, default, new Vector2(1920, 1080));
            Make.Image("bg", root, default, new Vector2(1920, 1080)); // keeps taps off the scene behind
            Make.Ui("fenrefen", root, new Vector2(-300, 0));
            Make.Image("close", root, new Vector2(520, 380), new Vector2(100, 100));
            Make.Image("think", root, new Vector2(-150, -380), new Vector2(260, 110));
            Make.Image("buybutton", root, new Vector2(150, -380), new Vector2(260, 110));
            Make.Go<ParticleSystem>("store_gift", root);
            root.gameObject.AddComponent<MiniStoreStarter>();
            return Make.Prefab(root.gameObject);
        }

        /// A yes/no dialog `name` run by T; with `content`, "yes" and "no" are inside it and a full-screen "mask" comes
        /// first, else a full-screen "bg" does.
        static GameObject Dialog<T>(string name, string content) where T : Component
        {
            var root = Make.Ui(name, null, default, new Vector2(1920, 1080));
            Make.Image(content == null ? "bg" : "mask", root, default, new Vector2(1920, 1080));
            var box = content == null ? root : Make.Ui(content, root, default, new Vector2(800, 500));
            Make.Image("yes", box, new Vector2(-180, -120), new Vector2(200, 110));
            Make.Image("no", box, new Vector2(180, -120), new Vector2(200, 110));
            root.gameObject.AddComponent<T>();
            return Make.Prefab(root.gameObject);
        }
    }
}
