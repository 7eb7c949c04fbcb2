// Scene 5, PostCard: the pet-hat decoration. PostcardController with the hat choice (Hats), the sticker list
// (PostcardSticker in a ScrollRect), stamps on the hat (PostcardStamp), the pets to send to (PostcardRecipient),
// PostcardSave on the main camera (writes Hat<type>.png from the draw camera), InputManager (HatDecoration), the
// coins bar and the watch-ad-for-coins popup. Reached from the room's games list (World.PlayPostcard); leaves with
// LoadScene(1).
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Make = Build;

public static partial class SceneBuilders
{
    static class PostCard
    {
        // Plain choices: Hat1-2 free, Hat3-7 for coins, Hat8-9 behind a rewarded video ("Postcard<type>");
        // twelve stickers, the last four behind a rewarded video ("StickerLocks<i>").
        static readonly int[] hatPrices = { 0, 0, 10, 20, 30, 40, 50, 0, 0 };
        static readonly bool[] hatAdLocked = { false, false, false, false, false, false, false, true, true };
        static readonly bool[] stickerLocks = { false, false, false, false, false, false, false, false, true, true, true, true };

        public static void Build()
        {
            Make.SoundController();
            var pc = new GameObject("PostcardController").AddComponent<PostcardController>();

            // The main camera holds PostcardSave; on its pre-render after Done it renders the draw camera's texture.
            var cam = Make.Camera("Main Camera", new Vector3(0f, 0f, -10f), 5f);
            pc.gameCam = cam;
            pc.postcardRT = new RenderTexture(1024, 1024, 0);
            pc.drawCam = Make.Camera("DrawCamera", new Vector3(0f, 0f, -10f), 5f, main: false);
            pc.drawCam.targetTexture = pc.postcardRT;
            pc.drawCam.enabled = false;  // PostcardSave switches it on for its one render
            pc.save = cam.gameObject.AddComponent<PostcardSave>();
            pc.save.cam = pc.drawCam;
            pc.save.imageWidth = pc.save.imageHeight = 1024;

            // The hat at the screen's centre: 6 x 6 units, so the PolygonCollider2D added on choosing covers it.
            pc.displayHat = Make.Go<SpriteRenderer>("Hat", null, Vector3.zero);
            pc.displayHat.transform.localScale = new Vector3(6f, 6f, 1f);
            pc.stickersHolder = Make.Go("StampHolder");
            var stamp = Make.Go<SpriteRenderer>("Stamp");
            stamp.transform.localScale = new Vector3(1.5f, 1.5f, 1f);  // plain size
            var touchStamp = stamp.gameObject.AddComponent<Touchable>();
            touchStamp.type = TouchableTypes.HatDecorationItem;
            touchStamp.hatDecorationItem = stamp.gameObject.AddComponent<PostcardStamp>();
            pc.prefabStickerStamp = Make.Prefab(stamp.gameObject);

            pc.stickerSprites = new Sprite[stickerLocks.Length];
            for (int i = 0; i < stickerLocks.Length; i++) pc.stickerSprites[i] = Make.Sprite("Sticker" + i);
            pc.stickerLocks = (bool[])stickerLocks.Clone();

            Ui(pc, cam);
        }

        static void Ui(PostcardController pc, Camera cam)
        {
            // The input manager reads the raycaster and the event system from the canvas object.
            var canvas = Make.Canvas("Canvas");
            canvas.gameObject.AddComponent<EventSystem>();
            pc.canvas = canvas;
            var ui = canvas.transform;
            var input = Make.Go<InputManager>("InputManager");
            input.canvas = canvas.gameObject;
            input.gameType = GameType.HatDecoration;
            input.gameCamera = cam;

            var coin = Make.Image("FXCoin", null, Vector2.zero, new Vector2(60f, 60f));
            coin.gameObject.AddComponent<Coin>();
            pc.prefabCoin = Make.Prefab(coin.gameObject);

            // Hat choice: one button per HatType, with a price or an ad lock (its buyButton).
            var hats = Make.Ui("HatSelection", ui, Vector2.zero, new Vector2(1920f, 1080f));
            pc.hatSelectObj = hats.gameObject;
            pc.hatList = new Hats[hatPrices.Length];
            for (int i = 0; i < hatPrices.Length; i++)
            {
                var type = (HatType)i;
                var button = Make.Button(type.ToString(), hats, new Vector2(-400f + 400f * (i % 3), 300f - 300f * (i / 3)), new Vector2(260f, 260f), pc, "SelectHat", i);
                var hat = new Hats { type = type, sprite = Make.Sprite(type.ToString()), priceCoins = hatPrices[i], adLocked = hatAdLocked[i] };
                hat.lerpScale = button.gameObject.AddComponent<LerpScale>();
                if (hat.priceCoins > 0) hat.price = Make.Text(type + "Price", button.transform, "", new Vector2(0f, -100f), new Vector2(200f, 60f));
                if (hat.adLocked) hat.buyButton = Make.Button(type + "AdLock", button.transform, new Vector2(90f, 90f), new Vector2(100f, 100f), pc, "SelectHat", i);
                pc.hatList[i] = hat;
            }

            // Decorating: the sticker list, Send, the pets to send to, and back to the hats.
            var gameplay = Make.Ui("Gameplay", ui, Vector2.zero, new Vector2(1920f, 1080f));
            pc.gamePlayObj = gameplay.gameObject;
            var panel = Make.Ui("StickerPanel", gameplay, new Vector2(0f, -420f), new Vector2(1920f, 240f));
            pc.goStickers = panel.gameObject;
            pc.scrollRect = Make.Ui<ScrollRect>("StickerScroll", panel, Vector2.zero, new Vector2(1600f, 220f));
            pc.scrollRect.horizontal = true;
            pc.scrollRect.vertical = false;
            pc.rectScroll = (RectTransform)pc.scrollRect.transform;  // the controller holds it at (0, 0) in its panel
            var viewport = Make.Image("StickerViewport", pc.scrollRect.transform, Vector2.zero, new Vector2(1600f, 220f));
            pc.scrollRect.viewport = viewport.rectTransform;
            var content = Make.Ui("StickerContent", viewport.transform, Vector2.zero, new Vector2(220f * stickerLocks.Length - 20f, 200f));
            content.anchorMin = content.anchorMax = content.pivot = new Vector2(0f, 0.5f);
            content.anchoredPosition = Vector2.zero;
            var grid = content.gameObject.AddComponent<GridLayoutGroup>();
            grid.cellSize = new Vector2(200f, 200f);
            grid.spacing = new Vector2(20f, 0f);
            grid.constraint = GridLayoutGroup.Constraint.FixedRowCount;
            grid.constraintCount = 1;
            pc.scrollRect.content = content;
            pc.stickers = content;
            pc.prefabSticker = Sticker();

            pc.btnSend = Make.Button("BtnSend", gameplay, new Vector2(860f, 440f), new Vector2(140f, 140f), pc, "Send").gameObject;
            pc.backButton = Make.Button("BtnBackToHats", gameplay, new Vector2(-700f, 440f), new Vector2(140f, 140f), pc, "BackButtonClick").gameObject;
            var sendTo = Make.Ui("SendTo", gameplay, Vector2.zero, new Vector2(1920f, 1080f));
            pc.goSendTo = sendTo.gameObject;
            var types = (AnimalTypes[])System.Enum.GetValues(typeof(AnimalTypes));
            pc.btnsPets = new UnityEngine.UI.Button[types.Length - 1];
            for (int i = 1; i < types.Length; i++)
            {
                var pet = Make.Button("Pet_" + types[i], sendTo, new Vector2(-750f + 250f * ((i - 1) % 7), 300f - 250f * ((i - 1) / 7)), new Vector2(200f, 200f));
                var recipient = pet.gameObject.AddComponent<PostcardRecipient>();
                recipient.button = pet;
                recipient.id = i - 1;  // SendTo makes World.recipientAnimal id + 1, the pet's AnimalTypes value
                recipient.type = types[i];
                recipient.animalName = types[i].ToString();
                recipient.img = pet.GetComponent<Image>();
                recipient.spriteAdult = Make.Sprite(types[i] + "Adult");
                pc.btnsPets[i - 1] = pet;
            }
            sendTo.gameObject.SetActive(false);
            gameplay.gameObject.SetActive(false);

            pc.homeButton = Make.Button("BtnHome", ui, new Vector2(-860f, 440f), new Vector2(140f, 140f), pc, "Back").gameObject;
            pc.coinsBar = CoinsBar(ui, pc);

            pc.inputBlock = Make.Image("InputBlock", ui, Vector2.zero, new Vector2(1920f, 1080f));
            pc.inputBlock.color = Color.clear;
            pc.watchAdGetCoinsPopup = Popup("WatchAdCoinsPopup", ui, Popups.WatchAdGetCoins, pc);
            Make.Text("WatchAdCoinsTitle", pc.watchAdGetCoinsPopup.transform, "", new Vector2(0f, 200f), new Vector2(600f, 100f));
            Make.Button("BtnWatchCoins", pc.watchAdGetCoinsPopup.transform, new Vector2(0f, -150f), new Vector2(360f, 140f), pc.watchAdGetCoinsPopup, "ButtonPress");
            Make.Button("BtnCloseCoins", pc.watchAdGetCoinsPopup.transform, new Vector2(380f, 280f), new Vector2(120f, 120f), pc.watchAdGetCoinsPopup, "Close");
            // Children 3 and 4: the double-reward badge, shown while the day's double rewards last.
            Make.Image("WatchAdCoinsDouble", pc.watchAdGetCoinsPopup.transform, new Vector2(200f, 0f), new Vector2(120f, 120f)).raycastTarget = false;
            Make.Text("WatchAdCoinsDoubleText", pc.watchAdGetCoinsPopup.transform, "x2", new Vector2(200f, 0f), new Vector2(120f, 60f)).raycastTarget = false;
            pc.watchAdGetCoinsPopupPurchase = Popup("WatchAdCoinsPopupPurchase", ui, Popups.WatchAdGetCoinsPurchase, pc);
            Make.Button("BtnWatchCoinsP", pc.watchAdGetCoinsPopupPurchase.transform, new Vector2(0f, -150f), new Vector2(360f, 140f), pc.watchAdGetCoinsPopupPurchase, "ButtonPress");
            Make.Button("BtnCloseCoinsP", pc.watchAdGetCoinsPopupPurchase.transform, new Vector2(380f, 280f), new Vector2(120f, 120f), pc.watchAdGetCoinsPopupPurchase, "Close");

            Make.Image("GlobalMessage", ui, Vector2.zero, new Vector2(800f, 200f)).gameObject.AddComponent<GlobalMessage>();
            pc.imgFade = Make.Image("Fade", ui, Vector2.zero, new Vector2(1920f, 1080f));
            pc.imgFade.raycastTarget = false;
            pc.imgFade2 = Make.Image("Fade2", ui, Vector2.zero, new Vector2(1920f, 1080f));
            pc.imgFade2.raycastTarget = false;
        }

        /// A sticker in the list: a Touchable for the input manager (tap = stamp at the centre, upward drag = stamp
        /// under the finger), its drags passed to the list (ScrollRectFix), and the ad lock over it.
        static GameObject Sticker()
        {
            var img = Make.Image("Sticker", null, Vector2.zero, new Vector2(200f, 200f));
            var sticker = img.gameObject.AddComponent<PostcardSticker>();
            sticker.img = img;
            sticker.btn = img.gameObject.AddComponent<UnityEngine.UI.Button>();
            var touch = img.gameObject.AddComponent<Touchable>();
            touch.type = TouchableTypes.HatDecorationButton;
            touch.hatDecorationButton = sticker;
            img.gameObject.AddComponent<ScrollRectFix>();
            var adLock = Make.Image("StickerAdLock", img.transform, new Vector2(60f, -60f), new Vector2(80f, 80f));
            adLock.raycastTarget = false;
            sticker.adLock = adLock.gameObject;
            return Make.Prefab(img.gameObject);
        }

        static CoinsBar CoinsBar(Transform ui, PostcardController pc)
        {
            var image = Make.Image("CoinsBar", ui, new Vector2(760f, 450f), new Vector2(300f, 100f));
            var bar = image.gameObject.AddComponent<CoinsBar>();
            bar.text = Make.Text("CoinsText", image.transform, "0", Vector2.zero, new Vector2(200f, 80f));
            bar.lerpScale = image.gameObject.AddComponent<LerpScale>();
            bar.lerpColor = image.gameObject.AddComponent<LerpColor>();
            bar.lerpColor.image = image;
            bar.addCoinsButton = Make.Button("BtnAddCoins", image.transform, new Vector2(-170f, 0f), new Vector2(80f, 80f), pc, "OpenWatchAdGetCoinsPopUp");
            return bar;
        }

        static PopupController Popup(string name, Transform parent, Popups type, PostcardController pc)
        {
            var image = Make.Image(name, parent, Vector2.zero, new Vector2(900f, 700f));
            var popup = image.gameObject.AddComponent<PopupController>();
            popup.popupType = type;
            popup.postcardGame = pc;
            image.gameObject.SetActive(false);
            return popup;
        }
    }
}
