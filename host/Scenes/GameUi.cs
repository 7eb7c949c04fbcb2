// Scene 1, Game, the UI part: on the room's overlay canvas (gameCanvas, which World.canvas and InputManager share)
// the room UI (uiGame: back, coins bar, video box, store, shop and games buttons), the menu (uiMenu: play,
// privacy, parents, YouTube, sound toggles, more games, debug), the shop, the games list, the stores, the privacy
// and matching scheme popups, the fades; the popup prefabs (prefabsPopup by Popups) and the flying coin; Purchaser.
// uiGame is active at load under the opaque menu, so that Store, GlobalMessage and the notifications wake up as
// they do in the scene; World.Start shows the menu and GameStarted swaps the two.
using System;
using System.Linq;
using CalneNor;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using B = global::Build;
using UButton = UnityEngine.UI.Button;

public static partial class SceneBuilders
{
    static partial class Game
    {
        static readonly Vector2 ScreenSize = new Vector2(1920, 1080);
        static Purchaser purchaser;
        static Store store;

        static partial void Ui()
        {
            if (UnityEngine.Object.FindObjectOfType<EventSystem>() == null) B.EventSystem();
            var canvas = gameCanvas.transform;
            world.canvas = gameCanvas;
            purchaser = B.Go<Purchaser>("Purchaser");

            // Drawn in this order: later siblings lie on top (and take taps first).
            GameHud(canvas);
            Menu(canvas);
            Shop(canvas);
            GamesListPopup(canvas);
            Stores(canvas);
            PrivacyPolicyPopup(canvas);
            MatchingSchemePopup(canvas);
            Fades(canvas);
            PopupPrefabs();
        }

        // ----- helpers -----

        /// A screen-sized rect with no graphic, for grouping.
        static RectTransform UiGroup(string name, Transform parent) => B.Ui(name, parent, Vector2.zero, ScreenSize);

        static UButton UiButton(string name, Transform parent, Vector2 at, Vector2 size, UnityEngine.Object target, string method, object argument = null) =>
            B.Button(name, parent, at, size, target, method, argument);

        /// A label that lets taps through to what lies under it.
        static Text UiLabel(string name, Transform parent, string text, Vector2 at = default, Vector2 size = default)
        {
            var t = B.Text(name, parent, text, at, size == default ? new Vector2(300, 80) : size);
            t.raycastTarget = false;
            return t;
        }

        /// A popup: a dimmed screen (which takes the taps) with a PopupController of `type`; child 0 is its panel.
        static PopupController UiPopup(string name, Transform parent, Popups type)
        {
            var dim = B.Image(name, parent, Vector2.zero, ScreenSize, "PopupDim");
            dim.color = new Color(0, 0, 0, 0.6f);
            var popup = dim.gameObject.AddComponent<PopupController>();
            popup.popupType = type;
            B.Image("Panel", dim.transform, Vector2.zero, new Vector2(1000, 700), "PopupPanel");
            return popup;
        }

        /// A notification badge (shop or games button): its image shows the new egg or game.
        static NewItemNotification UiNotification(string name, Transform parent)
        {
            var badge = B.Ui(name, parent, new Vector2(70, 70), new Vector2(100, 100));
            var n = badge.gameObject.AddComponent<NewItemNotification>();
            n.placeholder = B.Image("Placeholder", badge, Vector2.zero, new Vector2(100, 100));
            n.placeholder.raycastTarget = false;
            n.lerpScale = badge.gameObject.AddComponent<LerpScale>();
            n.objGroup = badge.gameObject;
            return n;
        }

        // ----- the room's UI -----

        static void GameHud(Transform canvas)
        {
            var game = UiGroup("UIGame", canvas);
            world.uiGame = game.gameObject;
            world._uiContainer = gameCanvas.gameObject;

            var back = UiButton("ButtonBack", game, new Vector2(-880, 460), new Vector2(120, 120), world, "Back");
            var coins = CoinsBar(game);

            // The video box: a tap opens the watch-ad-for-coins popup (VideoBox adds its own click listener).
            var video = B.Ui<SkeletonGraphic>("VideoBox", game, new Vector2(-250, 460), new Vector2(140, 140));
            video.skeletonDataAsset = B.Asset<SkeletonDataAsset>("VideoBoxSkeleton");
            world.videoBox = video.gameObject.AddComponent<VideoBox>();

            // The HUAWEI egg-pack store button (Store hides it on other channels).
            var storeButton = B.Image("ButtonStore", game, new Vector2(250, 460), new Vector2(140, 140));
            store = storeButton.gameObject.AddComponent<Store>();
            storeButton.gameObject.AddComponent<UButton>().onClick.AddPersistentListener(store, "OnStoreButtonClicked");

            // Unity IAP no-ads and restore buttons: World.Awake hides both, a purchase keeps them hidden.
            var noAds = UiButton("ButtonNoAds", game, new Vector2(480, 460), new Vector2(217, 100), purchaser, "BuyNoAds");
            var scaler = noAds.gameObject.AddComponent<NoAdsButtonScaler>();
            scaler.parent = scaler.rect = (RectTransform)noAds.transform;
            scaler.textMesh = B.Ui<TextMeshProUGUI>("NoAdsPrice", noAds.transform, new Vector2(20, 0), new Vector2(160, 80));
            scaler.textMesh.raycastTarget = false;
            scaler.icon = B.Image("NoAdsIcon", noAds.transform, new Vector2(-90, 0), new Vector2(60, 60)).rectTransform;
            world.noAdsButton = noAds.gameObject;
            world.noAdsPrice = scaler.textMesh;
            world.noAdsScaler = scaler;
            world.restorePurchase = UiButton("ButtonRestore", game, new Vector2(700, 460), new Vector2(160, 100), purchaser, "RestorePurchases", true).gameObject;

            // The rate button, shown when the room starts: rating gives 30 coins and hides it.
            var rate = UiButton("FiveStarRate", game, new Vector2(880, 320), new Vector2(140, 140), null, null);
            var rating = rate.gameObject.AddComponent<FiveStarRateScript>();
            rate.onClick.AddPersistentListener(rating, "Rate");
            rate.gameObject.AddComponent<SetFiveStar>().fiveStar = rating;
            rate.gameObject.SetActive(false);
            world.fiveStarRate = rate.gameObject;

            // OPPO only (World.Start).
            world.moreExciting = UiButton("ButtonMoreExciting", game, new Vector2(880, 175), new Vector2(140, 140), world, "ClickMoreExciting").gameObject;

            // What decorate mode would hide: the shop and games buttons.
            var noDecorate = UiGroup("NoDecorate", game);
            world.uiNoDecorate = noDecorate.gameObject;

            var shopButton = UiButton("ButtonShop", noDecorate, new Vector2(840, -430), new Vector2(180, 180), world, "Shop");
            world.uiShopButton = shopButton.transform;
            var shopNotification = UiNotification("ShopNotification", shopButton.transform);

            // Hidden until the first adult (SavedData "GamesUnlocked").
            var gamesButton = UiButton("ButtonGames", noDecorate, new Vector2(620, -430), new Vector2(180, 180), world, "GamesOpen");
            world.uiGames = gamesButton.gameObject;
            var gamesNotification = UiNotification("GamesNotification", gamesButton.transform);
            var roomItems = B.Ui("RoomItemNotification", gamesButton.transform, new Vector2(-70, 70), new Vector2(80, 80));
            roomItems.gameObject.AddComponent<RoomItemNotification>().pivot = B.Image("Pivot", roomItems, Vector2.zero, new Vector2(80, 80)).gameObject;
            gamesButton.gameObject.SetActive(false);

            var manager = B.Go<GamesManager>("GamesManager", canvas);
            manager.gamesNotification = gamesNotification;
            manager.shopNotification = shopNotification;
            world.gamesManager = manager;

            // The "no ad ready" notice: GlobalMessage hides itself on Awake and after 3 s; a tap hides it too.
            var message = UiButton("GlobalMessage", canvas, new Vector2(0, 400), new Vector2(700, 120), null, null);
            message.onClick.AddPersistentListener(message.gameObject.AddComponent<GlobalMessage>(), "HideOnClick");
            message.gameObject.AddComponent<GlobalMessageAdapt>();
            UiLabel("MessageText", message.transform, "No video available now", Vector2.zero, new Vector2(660, 100));

            // The banner shows at the top in the room: the top row moves down under it.
            var banner = B.Go<BannerLogic>("BannerLogic", canvas);
            banner.adPos = Common.AdsPosition.Top;
            banner.moveObjs = new[] { back.transform, coins.transform, video.transform, storeButton.transform }.Select(t => (RectTransform)t).ToList();
        }

        static CoinsBar CoinsBar(Transform parent)
        {
            // InputManager raycasts this canvas: a tap on the bar's image reaches its Touchable (CoinsBar).
            var image = B.Image("CoinsBar", parent, new Vector2(-560, 460), new Vector2(360, 100));
            var bar = image.gameObject.AddComponent<CoinsBar>();
            var touch = image.gameObject.AddComponent<Touchable>();
            touch.type = TouchableTypes.CoinsBar;
            bar.text = UiLabel("CoinsText", image.transform, "0", new Vector2(10, 0), new Vector2(200, 80));
            bar.lerpColor = image.gameObject.AddComponent<LerpColor>();
            bar.lerpColor.image = image;
            bar.lerpScale = image.gameObject.AddComponent<LerpScale>();
            bar.addCoinsButton = UiButton("AddCoinsButton", image.transform, new Vector2(210, 0), new Vector2(80, 80), world, "OpenWatchAdGetCoinsPopUp");
            var tip = B.Image("DoubleRewardTip", image.transform, new Vector2(0, -75), new Vector2(140, 50));
            tip.raycastTarget = false;
            bar.Tip = tip.gameObject;
            world._coinsBar = bar;

            // The coin that flies from a reward to the bar (CoinsBar.AddCoins makes it at a screen point).
            var coin = B.Image("Coin", null, Vector2.zero, new Vector2(60, 60));
            coin.raycastTarget = false;
            coin.gameObject.AddComponent<Coin>();
            world.prefabCoin = B.Prefab(coin.gameObject);
            return bar;
        }

        // ----- the menu -----

        static void Menu(Transform canvas)
        {
            var menu = B.Image("UIMenu", canvas, Vector2.zero, ScreenSize, "MenuBackground");
            world.uiMenu = menu.gameObject;
            var m = menu.transform;

            var logos = B.Go<LogoChannelControl>("Logos", m);
            logos.logo = B.Image("Logo", m, new Vector2(0, 250), new Vector2(800, 300)).gameObject;
            logos.logo_HUAWEI_GAME = B.Image("LogoHuaweiGame", m, new Vector2(0, 250), new Vector2(800, 300)).gameObject;

            UiButton("ButtonPlay", m, new Vector2(0, -150), new Vector2(300, 300), world, "StartGame");
            UiButton("ButtonPrivacy", m, new Vector2(-820, -440), new Vector2(140, 140), world, "PrivacyPolicy");
            var parents = UiButton("ButtonParents", m, new Vector2(-640, -440), new Vector2(140, 140), null, null);
            parents.onClick.AddPersistentListener(parents.gameObject.AddComponent<ForParents>(), "OnClick");
            UiButton("ButtonYoutube", m, new Vector2(-460, -440), new Vector2(140, 140), world, "Youtube");
            world.toggleMusic = B.Toggle("ToggleMusic", m, new Vector2(640, -440), new Vector2(140, 140), world, "ToggleMusic");
            world.toggleSFX = B.Toggle("ToggleSFX", m, new Vector2(820, -440), new Vector2(140, 140), world, "ToggleSFX");

            // Moved into the room's UI when the room starts.
            var more = UiButton("MoreGameButton", m, new Vector2(820, 430), new Vector2(140, 140), world, "MoreGames");
            more.gameObject.AddComponent<MoreGameButtonShake>();
            world.moreGameButton = more.gameObject;

            var notice = UiLabel("HealthNotice", m, "Health notice", new Vector2(0, -500), new Vector2(1200, 60));
            notice.gameObject.AddComponent<TorvilorHealthNotice>();
            world.healthNotice = notice.gameObject;
            // VIVO only (World.Start).
            world.contactUs = UiButton("ButtonContactUs", m, new Vector2(-820, 430), new Vector2(140, 140), world, "ContactUsButton").gameObject;

            // Debug tools: an empty password opens them.
            var pass = B.Image("DebugPass", m, new Vector2(560, 430), new Vector2(300, 80)).gameObject.AddComponent<InputField>();
            UiButton("ButtonDebugCheck", pass.transform, new Vector2(190, 0), new Vector2(80, 80), world, "DebugCheckPass");
            world.debugPass = pass;
            var tools = UiGroup("DebugTools", m);
            UiButton("ButtonDebugExit", tools, new Vector2(-200, 0), new Vector2(160, 100), world, "DebugExit");
            UiButton("ButtonClearData", tools, new Vector2(0, 0), new Vector2(160, 100), world, "ClearData");
            UiButton("ButtonDebugClose", tools, new Vector2(200, 0), new Vector2(160, 100), world, "DebugMode", false);
            // The debug console (found by these names): its navigation buttons switch its pages; only the ads page is one.
            var console = B.Ui("DebugConsole_Console", tools, new Vector2(0, 250), new Vector2(900, 300)).gameObject.AddComponent<DebugConsole_Console>();
            B.Ui("DebugConsole_ContentAds", console.transform, new Vector2(0, 40), new Vector2(900, 220)).gameObject.AddComponent<DebugConsole_ContentAds>();
            var nav = B.Ui("DebugConsole_Navigation", console.transform, new Vector2(0, -120), new Vector2(900, 60)).gameObject.AddComponent<DebugConsole_Navigation>();
            UiButton("ButtonConsoleMinimize", nav.transform, new Vector2(-300, 0), new Vector2(160, 60), nav, "ButtonClickMinimize");
            UiButton("ButtonConsoleAds", nav.transform, new Vector2(0, 0), new Vector2(160, 60), nav, "ShowAdContent");
            UiButton("ButtonConsoleLogs", nav.transform, new Vector2(300, 0), new Vector2(160, 60), nav, "ShowLogsContent");
            tools.gameObject.SetActive(false);
            world.debugObj = tools.gameObject;
        }

        // ----- the egg shop -----

        /// Shop entries, with ShopController's handler: the first eight are bought with coins (plain prices), the rest
        /// claimed after unlock-all.
        static readonly (string name, AnimalTypes animal, int price, string handler)[] ShopEntries =
        {
            ("Puppy", AnimalTypes.puppy, 100, "BuyPuppy"), ("Elephant", AnimalTypes.elephant, 150, "BuyElephant"),
            ("Cow", AnimalTypes.cow, 200, "BuyCow"), ("Horse", AnimalTypes.horse, 250, "BuyHorse"),
            ("Bunny", AnimalTypes.bunny, 300, "BuyBunny"), ("Panda", AnimalTypes.panda, 350, "BuyPanda"),
            ("Bear", AnimalTypes.bear, 400, "BuyBear"), ("Boar", AnimalTypes.boar, 450, "BuyBoar"),
            ("Deer", AnimalTypes.deer, 0, "ClaimDeer"), ("Zebra", AnimalTypes.zebra, 0, "ClaimZebra"),
            ("Sheep", AnimalTypes.sheep, 0, "ClaimSheep"), ("Unicorn", AnimalTypes.unicorn, 0, "ClaimUnicorn"),
            ("Dragon", AnimalTypes.dragon, 0, "ClaimDragon"), ("Unicat", AnimalTypes.unicat, 0, "ClaimUniCat"),
        };

        static void Shop(Transform canvas)
        {
            var popup = UiPopup("UIShop", canvas, Popups.Shop);
            var shop = popup.transform;
            var selector = shop.gameObject.AddComponent<PanelSelector>();
            selector.oldPanel = B.Image("ShopBackground", shop, Vector2.zero, ScreenSize).gameObject;
            selector.newPanel = B.Image("ShopBackgroundChristmas", shop, Vector2.zero, ScreenSize).gameObject;

            var controller = shop.gameObject.AddComponent<ShopController>();
            controller.newItemNotification = world.gamesManager.shopNotification;
            controller.specialAdultSprite = B.Sprite("polarBear");
            controller.specialEggSprite = B.Sprite("polarBearEgg");
            world.shopController = controller;

            // Tiles sit from the shop's top-left corner; ShopController.SetLayout places 4, 7, 8 and 10 in the last row.
            float[] row = { 360, 660, 960, 1260, 1560 };
            int[] top = { 0, 1, 2, 3, 5 }, middle = { 6, 9, 11, 12, 13 };
            world.shopItems = ShopEntries.Select((e, i) =>
            {
                Vector2 at = top.Contains(i) ? new Vector2(row[Array.IndexOf(top, i)], -250)
                    : middle.Contains(i) ? new Vector2(row[Array.IndexOf(middle, i)], -425) : new Vector2(0, -600);
                return ShopTile(shop, controller, i, e.name, e.animal, e.price, e.handler, at);
            }).ToArray();
            controller.specialSmolsie = SpecialTile("SpecialSmolsie", shop);
            controller.specialSmolsieIAP = SpecialTile("SpecialSmolsieIAP", shop);

            // The unlock-all offer (Unity IAP): its price comes when the store answers; a claim tap makes it pulse.
            var iap = UiButton("IAPItem", shop, new Vector2(-700, -440), new Vector2(300, 140), purchaser, "BuyUnlockAll");
            world.IAPobject = iap.gameObject.AddComponent<IAPItem>();
            world.IAPobject.price = UiLabel("IAPPrice", iap.transform, "", Vector2.zero, new Vector2(280, 120));
            world.IAPobject.lerpColor = iap.gameObject.AddComponent<LerpColor>();
            world.IAPobject.lerpColor.image = iap.GetComponent<Image>();
            world.iapShopParticles = B.Go<ParticleSystem>("IAPShopParticles", iap.transform).gameObject;

            UiButton("ButtonShopClose", shop, new Vector2(860, 440), new Vector2(120, 120), popup, "Close");
            shop.gameObject.SetActive(false);
            world.uiShop = shop.gameObject;
        }

        /// A shop tile: child 0 holds the animal's image (named as its type, showing the egg until it is an adult);
        /// a bought entry's last child is its price button (price text, coin icon), a claimed entry is itself the
        /// claim button, enabled by ShopButtonCheck once unlock-all is bought.
        static ShopItemData ShopTile(Transform shop, ShopController controller, int index, string name, AnimalTypes animal, int price, string handler, Vector2 at)
        {
            var tile = B.Image("Shop" + name, shop, Vector2.zero, new Vector2(240, 160), "ShopTile");
            tile.rectTransform.anchorMin = tile.rectTransform.anchorMax = new Vector2(0, 1);
            tile.rectTransform.anchoredPosition = at;
            var frame = B.Ui("Frame", tile.transform, Vector2.zero, new Vector2(200, 140));
            var look = B.Image(animal.ToString(), frame, Vector2.zero, new Vector2(100, 100));
            look.raycastTarget = false;
            var item = new ShopItemData
            {
                name = name, price = price, uiGO = tile.gameObject, canPurchase = price > 0, iapPurchase = price == 0,
                egg = B.Sprite(animal + "Egg"),
                spawnData = new SpawnData { name = name, spawnType = SpawnType.Animal, prefab = world.prefabAnimalBaby, animalType = animal },
            };
            if (price > 0)
            {
                var priceButton = UiButton("PriceButton", tile.transform, new Vector2(0, -70), new Vector2(160, 60), controller, handler);
                priceButton.gameObject.AddComponent<LerpScale>();
                UiLabel("Price", priceButton.transform, price.ToString(), new Vector2(-20, 0), new Vector2(100, 50));
                B.Image("CoinIcon", priceButton.transform, new Vector2(55, 0), new Vector2(40, 40)).raycastTarget = false;
            }
            else
            {
                var claim = tile.gameObject.AddComponent<UButton>();
                claim.onClick.AddPersistentListener(controller, handler);
                var check = tile.gameObject.AddComponent<ShopButtonCheck>();
                check.claimButton = claim;
                check.id = index;
                B.Image("Lock", tile.transform, new Vector2(0, -70), new Vector2(60, 60)).raycastTarget = false;
            }
            return item;
        }

        /// The Christmas polar bear tile (shown by ShopController.SetLayout): child 0, child 0 is its image.
        static GameObject SpecialTile(string name, Transform shop)
        {
            var tile = B.Image(name, shop, Vector2.zero, new Vector2(240, 160), "ShopTile");
            tile.rectTransform.anchorMin = tile.rectTransform.anchorMax = new Vector2(0, 1);
            tile.rectTransform.anchoredPosition = new Vector2(940, -600);
            B.Image("polarBear", B.Ui("Frame", tile.transform, Vector2.zero, new Vector2(200, 140)), Vector2.zero, new Vector2(100, 100));
            tile.gameObject.SetActive(false);
            return tile.gameObject;
        }

        // ----- the games list -----

        /// Which adult opens which game (plain choices: the first cat opens two, then the cheaper shop animals).
        static readonly (GamesList game, AnimalTypes lockItem, string play)[] GameEntries =
        {
            (GamesList.Jumper, AnimalTypes.cat, "PlayJumperV2"), (GamesList.Drawing, AnimalTypes.cat, "PlayDrawing"),
            (GamesList.Basketball, AnimalTypes.puppy, "PlayBasketball"), (GamesList.Postcard, AnimalTypes.elephant, "PlayPostcard"),
            (GamesList.Football, AnimalTypes.cow, "PlayFootball"),
        };

        static void GamesListPopup(Transform canvas)
        {
            var popup = UiPopup("UIGamesList", canvas, Popups.Games);
            var list = popup.transform;
            world.gamesManager.lockData = GameEntries.Select((e, i) => new LockedGames
            {
                game = e.game, lockItem = e.lockItem, displaySprite = B.Sprite("Game" + e.game),
                displayObject = GameTile(list, e.game, e.play, new Vector2(-640 + 320 * i, 0)),
            }).ToArray();
            UiButton("ButtonGamesClose", list, new Vector2(860, 440), new Vector2(120, 120), popup, "Close");
            list.gameObject.SetActive(false);
            world.uiGamesList = list.gameObject;
        }

        /// A game in the list: GameListGame wires its button to `play` when the lock animal is an adult.
        static GameObject GameTile(Transform list, GamesList game, string play, Vector2 at)
        {
            var background = B.Image("Game" + game, list, at, new Vector2(280, 360), "GameTile");
            var tile = background.gameObject.AddComponent<GameListGame>();
            tile.backgroundImage = background;
            tile.mainButton = background.gameObject.AddComponent<UButton>();
            tile.gameImage = B.Image("GameImage", background.transform, new Vector2(0, 20), new Vector2(240, 240), "Game" + game);
            tile.gameImage.raycastTarget = false;
            tile.gameLock = B.Image("Lock", background.transform, new Vector2(0, -130), new Vector2(80, 80)).gameObject;
            tile.gameLock.GetComponent<Image>().raycastTarget = false;
            tile.animatedButton = background.gameObject.AddComponent<UIAnimatedButton>();
            tile.inactiveScaleFeedback = background.gameObject.AddComponent<LerpScale>();
            tile.inactiveColorFeedback = background.gameObject.AddComponent<LerpColor>();
            tile.inactiveColorFeedback.image = background;
            tile.buttonFunction.AddPersistentListener(world, play);
            return background.gameObject;
        }

        // ----- the stores -----

        static void Stores(Transform canvas)
        {
            // HUAWEI: one pack of Dragon and Unicat eggs.
            var eggs = UiPopup("StorePopup", canvas, Popups.Store);
            UiButton("ButtonStoreBuy", eggs.transform, new Vector2(0, -200), new Vector2(300, 120), store, "OnStoreBuyButtonClicked");
            UiButton("ButtonStoreClose", eggs.transform, new Vector2(860, 440), new Vector2(120, 120), eggs, "Close");
            eggs.gameObject.SetActive(false);
            store.storePop = eggs.gameObject;

            // TOUTIAO groups D and E: the pack store; its close button shows after 2 s.
            var packs = UiPopup("PopupStore", canvas, Popups.PopupStore);
            var p = packs.gameObject.AddComponent<PopupStore>();
            p.popupController = packs;
            p.storeButton = store.gameObject;
            var t = packs.transform;
            UiButton("ButtonGetAll", t, new Vector2(0, 250), new Vector2(400, 120), p, "OnGetAllClicked");
            p.getFenrefen = UiButton("ButtonGetSuit", t, new Vector2(-480, 0), new Vector2(220, 120), p, "OnFenrefenSuitClicked").gameObject;
            p.getRevive = UiButton("ButtonGetRevive", t, new Vector2(-240, 0), new Vector2(220, 120), p, "OnGetReviveClicked").gameObject;
            p.getGold = UiButton("ButtonGetGold", t, new Vector2(0, 0), new Vector2(220, 120), p, "OnGetGoldClicked").gameObject;
            p.getHatch = UiButton("ButtonGetHatch", t, new Vector2(240, 0), new Vector2(220, 120), p, "OnGetHatchClicked").gameObject;
            p.removeAds = UiButton("ButtonRemoveAds", t, new Vector2(480, 0), new Vector2(220, 120), p, "OnNoAdsClicked").gameObject;
            p.purchased_Fenrefen = Owned("PurchasedSuit", t, -480);
            p.purchased_Revive = Owned("PurchasedRevive", t, -240);
            p.purchased_Gold = Owned("PurchasedGold", t, 0);
            p.purchased_Hatch = Owned("PurchasedHatch", t, 240);
            p.close_Button = UiButton("ButtonPopupStoreClose", t, new Vector2(860, 440), new Vector2(120, 120), packs, "Close").gameObject;
            packs.gameObject.SetActive(false);
            store.TTStore = packs.gameObject;
        }

        static GameObject Owned(string name, Transform parent, float x)
        {
            var mark = B.Image(name, parent, new Vector2(x, -150), new Vector2(220, 80));
            mark.raycastTarget = false;
            return mark.gameObject;
        }

        // ----- privacy policy, matching scheme -----

        static void PrivacyPolicyPopup(Transform canvas)
        {
            var popup = UiPopup("PrivacyPolicyPopup", canvas, Popups.PrivacyPolicy);
            var t = popup.transform;
            UiLabel("PrivacyText", t, "Privacy policy", new Vector2(0, 150), new Vector2(900, 300));
            var link = UiButton("ButtonPrivacyLink", t, new Vector2(0, -100), new Vector2(400, 100), null, null);
            link.onClick.AddPersistentListener(link.gameObject.AddComponent<HandlePrivacyPolicy>(), "ShowPrivacyPolicy");
            UiButton("ButtonPrivacyOk", t, new Vector2(0, -260), new Vector2(260, 110), popup, "ButtonPress");
            UiButton("ButtonPrivacyClose", t, new Vector2(860, 440), new Vector2(120, 120), popup, "Close");
            popup.gameObject.SetActive(false);
            world.privacyPolicy = popup;
        }

        /// Opened by the machine's scheme button. Active at load: PopupBase.Start hides it on the first frame.
        static void MatchingSchemePopup(Transform canvas)
        {
            var dim = B.Image("MatchingSchemePopup", canvas, Vector2.zero, ScreenSize, "PopupDim");
            var popup = dim.gameObject.AddComponent<PopupMatchingScheme>();
            var combinations = matchingScheme.combinations;
            popup.items = combinations.Select((c, i) =>
            {
                var row = B.Ui("Scheme" + c.resultType, dim.transform, new Vector2(0, 350 - 90 * i), new Vector2(900, 80));
                var item = row.gameObject.AddComponent<DisplayMatchingSchemeListItem>();
                item.type1 = c.type1;
                item.type2 = c.type2;
                item.result = c.resultType;
                item.spineObject1 = SchemeAnimal("Animal1", row, -300);
                item.spineObject2 = SchemeAnimal("Animal2", row, 0);
                item.spineResult = SchemeAnimal("Result", row, 300);
                return item;
            }).ToArray();
            var close = UiButton("ButtonSchemeClose", dim.transform, new Vector2(860, 440), new Vector2(120, 120), null, null);
            var closer = close.gameObject.AddComponent<UIButtonClosePopupOnClick>();
            closer.popup = popup;
            close.onClick.AddPersistentListener(closer, "Close");
            world.machineSchemePopup = popup;
        }

        static SkeletonGraphic SchemeAnimal(string name, Transform row, float x)
        {
            var spine = B.Ui<SkeletonGraphic>(name, row, new Vector2(x, 0), new Vector2(80, 80));
            spine.skeletonDataAsset = world.skeletonDataToLoad;
            spine.raycastTarget = false;
            return spine;
        }

        // ----- fades -----

        static void Fades(Transform canvas)
        {
            // Black while a purchase is in progress (SetIAPFade makes it catch taps then).
            world.IapFade = B.Image("IapFade", canvas, Vector2.zero, ScreenSize);
            world.IapFade.color = new Color(0, 0, 0, 0);
            world.IapFade.raycastTarget = false;
            // The scene fade (World.Update): never catches taps.
            world.imgFade = B.Image("ImgFade", canvas, Vector2.zero, ScreenSize);
            world.imgFade.color = Color.black;
            world.imgFade.raycastTarget = false;
            // Shown in debug builds only (World.Start).
            var exit = UiButton("EmergencyDebugExit", canvas, new Vector2(880, -200), new Vector2(120, 120), world, "DebugExit");
            exit.gameObject.SetActive(false);
            world.emergencyDebugExit = exit.gameObject;
        }

        // ----- popup prefabs -----

        static void PopupPrefabs()
        {
            var prefabs = new GameObject[Enum.GetNames(typeof(Popups)).Length];
            prefabs[(int)Popups.WatchAdGetCoins] = WatchAdGetCoins();
            prefabs[(int)Popups.AdSkipEggHatching] = AdSkipEggHatching();
            prefabs[(int)Popups.AdToSkipMatching] = AdToSkipMatching();
            prefabs[(int)Popups.BonusCoins] = BonusCoins();
            world.prefabsPopup = prefabs;
            world.watchAdGetCoinsPopupPurchasePrefabs = WatchAdGetCoinsPurchase();
            world.watchAdToSpeedupPopupPurchasePrefabs = AdSkipEggHatchingPurchase();
        }

        static void WatchAndClose(PopupController popup)
        {
            UiButton("ButtonWatch", popup.transform, new Vector2(0, -200), new Vector2(300, 120), popup, "ButtonPress");
            UiButton("ButtonClose", popup.transform, new Vector2(440, 290), new Vector2(110, 110), popup, "Close");
        }

        /// Children 3 and 4 are the double-reward marks, shown while the day's double rewards last.
        static GameObject WatchAdGetCoins()
        {
            var popup = UiPopup("PopupWatchAdGetCoins", null, Popups.WatchAdGetCoins);
            WatchAndClose(popup);
            B.Image("DoubleReward", popup.transform, new Vector2(250, 150), new Vector2(140, 140)).raycastTarget = false;
            UiLabel("DoubleRewardText", popup.transform, "x2", new Vector2(250, 150), new Vector2(140, 140));
            return B.Prefab(popup.gameObject);
        }

        static GameObject WatchAdGetCoinsPurchase()
        {
            var popup = UiPopup("PopupWatchAdGetCoinsPurchase", null, Popups.WatchAdGetCoinsPurchase);
            WatchAndClose(popup);
            UiButton("ButtonMaxCoin", popup.transform, new Vector2(0, -50), new Vector2(300, 120), popup, "GetMaxCoin");
            return B.Prefab(popup.gameObject);
        }

        static GameObject AdToSkipMatching()
        {
            var popup = UiPopup("PopupAdToSkipMatching", null, Popups.AdToSkipMatching);
            WatchAndClose(popup);
            return B.Prefab(popup.gameObject);
        }

        /// Opened by no code in src (World.CreatePopup can): the panel's first child shows the reward; the button pays it.
        static GameObject BonusCoins()
        {
            var popup = UiPopup("PopupBonusCoins", null, Popups.BonusCoins);
            UiLabel("BonusText", popup.transform.GetChild(0), "", new Vector2(0, 100), new Vector2(400, 100));
            UiButton("ButtonBonus", popup.transform, new Vector2(0, -200), new Vector2(300, 120), popup, "ButtonPress");
            return B.Prefab(popup.gameObject);
        }

        static GameObject AdSkipEggHatching()
        {
            var popup = UiPopup("PopupAdSkipEggHatching", null, Popups.AdSkipEggHatching);
            WatchAndClose(popup);
            SpeedUp(popup);
            return B.Prefab(popup.gameObject);
        }

        /// InitPurchaseHatching reads children 1-4 and 10 by index: 1 watch, 2 buy this egg (three price labels by
        /// egg number), 3 buy all, 4 hatch now (once "Hatch" is owned), 10 the buy-all price.
        static GameObject AdSkipEggHatchingPurchase()
        {
            var popup = UiPopup("PopupAdSkipEggHatchingPurchase", null, Popups.AdSkipEggHatchingPurchase);
            var t = popup.transform;
            UiButton("ButtonWatch", t, new Vector2(-300, -200), new Vector2(260, 120), popup, "ButtonPress");
            var one = UiButton("ButtonBuyOne", t, new Vector2(0, -200), new Vector2(260, 120), popup, "GetOneEggHatch");
            foreach (var price in new[] { "1", "2", "3" })
                UiLabel("Price" + price, one.transform, price, Vector2.zero, new Vector2(200, 100)).gameObject.SetActive(false);
            UiButton("ButtonBuyAll", t, new Vector2(300, -200), new Vector2(260, 120), popup, "GetAllEggHatch");
            UiButton("ButtonHatchNow", t, new Vector2(0, -200), new Vector2(260, 120), popup, "GetAllEggHatch").gameObject.SetActive(false);
            UiButton("ButtonClose", t, new Vector2(440, 290), new Vector2(110, 110), popup, "Close");
            SpeedUp(popup);
            UiLabel("Title", t, "Hatch now", new Vector2(0, 290), new Vector2(600, 80));
            UiLabel("Text", t, "", new Vector2(0, 200), new Vector2(600, 80));
            UiLabel("BuyAllPrice", t, "9", new Vector2(300, -290), new Vector2(200, 60));
            return B.Prefab(popup.gameObject);
        }

        /// Two timer panels (now, after the speed-up) and the discount mark.
        static void SpeedUp(PopupController popup)
        {
            var speedUp = B.Ui("SpeedUp", popup.transform, new Vector2(0, 60), new Vector2(800, 200)).gameObject.AddComponent<SpeedUpTimer>();
            speedUp.timer = TimerPanel("Timer", speedUp.transform, 50);
            speedUp.timerSpeedUp = TimerPanel("TimerSpeedUp", speedUp.transform, -50);
            popup.speedUp = speedUp;
            popup.discount = B.Image("Discount", popup.transform, new Vector2(350, 150), new Vector2(120, 120)).gameObject;
            popup.discount.GetComponent<Image>().raycastTarget = false;
        }

        static TimerCanvas TimerPanel(string name, Transform parent, float y)
        {
            var panel = B.Ui(name, parent, new Vector2(0, y), new Vector2(316, 80)).gameObject.AddComponent<TimerCanvas>();
            panel.maskedProgress = B.Image("Progress", panel.transform, Vector2.zero, new Vector2(316, 40)).transform;
            panel.maskedProgress.GetComponent<Image>().raycastTarget = false;
            panel.timeLeft = UiLabel("TimeLeft", panel.transform, "", Vector2.zero, new Vector2(200, 60));
            return panel;
        }
    }
}
