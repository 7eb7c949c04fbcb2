/*
 * Runs the main room scene as a singleton. Awake publishes the instance and the static UI handles,
 * and Start sets up channel-specific buttons, Spine skeletons and the audio toggles. Update then
 * works as a small state machine driven by the fade alpha: it enters the room (GameStarted, then
 * LoadData), leaves it (GameStopped), or loads the minigame scene held in playScene. LoadData
 * rebuilds trash, gifts, animals and the matching machine from SavedData, then spawns trash for
 * the time the app was closed. ExtendRoom recomputes the room bounds roomWidthLeft and
 * roomWidthRight from content positions, and those bounds clamp camera moves, animal destinations
 * and NPC drags. Dropped animals are routed to machine pods, toys or beds, and purchases are
 * reconciled once per product in InitPurchaseItem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.Audio;
using Spine.Unity;
using Spine;
using CalneNor;
using System;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

public class World : MonoBehaviour {

	/// <summary>
	/// Set to true by StartGame while the saved "tutorialMode" flag is still 0. Update clears it,
	/// and saves the flag as 1, when the first minigame scene is loaded.
	/// </summary>
	public static bool tutorialMode = false;
	/// <summary>
	/// Assigned in Awake. Every static helper below reads the room through this reference, so none
	/// of them may run before Awake.
	/// </summary>
	public static World instance;
	public List<Decoration> decorations = new List<Decoration>();

	public GameObject draggingObject;
	public AnimationCurve[] animationCurves;
	public GameObject emergencyDebugExit;
	public Transform transformPlayButton;

	/// <summary>
	/// Stays true until the end of Start, so restoring the toggle states there does not play a
	/// click sound through ToggleMusic or ToggleSFX.
	/// </summary>
	private bool skipSound = true;

	//World data
	public float roomWidthLeft = 20;
	/// <summary>
	/// Both widths are positive distances from x = 0, so the room spans from -roomWidthLeft to
	/// +roomWidthRight. ExtendRoom and ExtendRoomWidth rewrite them, and the walls are placed one
	/// unit inside each edge.
	/// </summary>
	public float roomWidthRight = 20;
    public List<GameObject> toys = new List<GameObject>();

	public static int toyCount = 21;
	/// <summary>
	/// Alpha of imgFade, where 1 is fully black. Update lowers it by 2 per second and FadeOut
	/// raises it at the same rate.
	/// </summary>
	private float fade = 1;

	public ToyBall ball;
	public Material matPostcard;
	public GameObject prefabFXStars;
	public Painting[] paintings;
	public GameObject uiGamesList;
	public GameObject prefabAnimalBaby;
	public GameObject prefabAnimal;
	public GameObject initAnimalSkeleton;
	public SkeletonDataAsset skeletonDataToLoad;
	public GameObject prefabStarExplode;
	public GameObject uiGames;
	public TrashList listTrash = new TrashList();
	public GiftList listGifts = new GiftList();
	public MusicController musicController;
	public Transform uiShopButton;
	public Text textShopCoins;
	public GameObject[] prefabsPopup;
	public GameObject watchAdGetCoinsPopupPurchasePrefabs;
	public GameObject watchAdToSpeedupPopupPurchasePrefabs;
	public Transform leftWall, rightWall;
	public GameObject prefabMatchingMachine;
	public AudioSource sourceSFX;
	public AudioMixer mixer;
	public Canvas canvas;
	public Foreground foreground;

	public Toggle toggleSFX, toggleMusic;
	public List<GameObject> beds = new List<GameObject>();

	public float noAdsTimerValue = 300.0f;
	/// <summary>
	/// 48 hours expressed in seconds: 48 * 60 * 60 = 172800.
	/// </summary>
	public float defaultTimerValue = 48*60*60;

	/// <summary>
	/// Static, so these two flags survive scene reloads. Update reads the pair to decide between
	/// fading into the room and staying put; inGame true on a fresh scene makes Start enter the
	/// room at once.
	/// </summary>
	public static bool inGame = false;
	public static bool gameStarted = false;
	public bool goBack = false;
	public List<AnimalBehaviour> animals = new List<AnimalBehaviour>();
	public List<AnimalBabyBehaviour> newborns = new List<AnimalBabyBehaviour>();
	public List<AnimalBabyBehaviour> newbornsHatched = new List<AnimalBabyBehaviour>();
	public List<AnimalBabyBehaviour> babyAnimals = new List<AnimalBabyBehaviour>();
	/// <summary>
	/// Counter for the next egg id. It is incremented on each new egg and saved under "AnimalId",
	/// and LoadData restores it.
	/// </summary>
	public int animalId = 0;

	public List<Decoratable> decoratables = new List<Decoratable>();

	public GameObject uiMenu;
	public GameObject uiGame;

	public ShopItemData[] shopItems;
	public ShopItemData[] shopItemsIAP;
	public ShopItemData[] selectedShopItems;


    private bool matchingMachineUnlocked = false;
    public CanvasGroup matchingMachineShopGroup;
    public GameObject matchingMachineShopButton;

	/// <summary>
	/// Build index of the scene to load next, with -1 meaning none. The Play methods and the NPC
	/// click set it, and Update fades out before calling SceneManager.LoadScene with it.
	/// </summary>
	private int playScene = -1;
	/// <summary>
	/// Index into paintings of a painting that has just been made, with -1 meaning none.
	/// GameStarted scrolls the camera to it, pays coins for it, then resets it to -1.
	/// </summary>
	public static int newPainting = -1;
	public int footballWinReward = 5;

	public Image imgFade;

	/// <summary>
	/// AnimalTypes index of the adult that LoadData should centre the camera on and play the hat
	/// effect for; it is reset to -1 after use.
	/// </summary>
	public static int recipientAnimal = -1;

	public bool isDraggingObject = false;
	
	/// <summary>
	/// Counts down one second between writes of "LastTime" while inGame; LoadData uses that value
	/// to work out the offline time.
	/// </summary>
	float saveTimeTimer = 1;

	public static GameObject uiContainer;
	public LayerMask groundMask;

	public ItemBehaviour uiFoodBox;
	public ItemBehaviour uiMilkBottle;

	public int[] animalIds;


    //Animal Eggs
    public float[] timersEggHatch;
    public NewbornData[] newbornInfo;
    public float[] timersBabyFeed;
    public float[] timersAdultSleep;
    public int[] coinsAfterSleep;
    
    public static bool firstRun = true;
    /// <summary>
    /// Inspector value that Start copies into the static timeBetweenAnimalInteraction, because the
    /// static AnimalsCanInteract cannot read instance fields.
    /// </summary>
    public float _timeBetweenAnimalInteraction = 1;
    private static float animalInteractionCountdown;
    private static float timeBetweenAnimalInteraction;

	//Scene Size
	public static float sceneDepth = 0;
	public static float sceneLength = 0;
    public static float sideWallAngleTan;
    public static float sideWallAngleRads;

	public static Camera uiCam;

	public static CoinsBar coinsBar;

	public Transform gameParent;
	public Transform decorateParent;
	public Transform shadowParent;

    public GameObject prefabGiftCoins;

	/// <summary>
	/// Fixed egg x slots. GetEggXPos hands out the first slot that no newborn occupies, and
	/// SpawnObject uses index 18 directly for the special spawn.
	/// </summary>
	public float[] eggPositions;

	public Camera _uiCam;
	public Camera gameCamera;
    public CameraMovement camMovement;
    public Machine machine;
	public CoinsBar _coinsBar;
	public GameObject _uiContainer;
    public GameObject prefabShopFakeButton;

    public GameObject uiShop, uiShopIAP;
	/// <summary>
	/// Shop panel that Shop and ShopClose toggle; Start points it at uiShop.
	/// </summary>
	[HideInInspector]public GameObject selectedShop;

	public CanvasGroup uiNoDecorateGroup;
	public CanvasGroup uiCoinsBar;

	public GameObject[] prefabsTrash;
	public Text textFps;

	public GameObject prefabCoin;
	public PopupMatchingScheme machineSchemePopup;

	public bool decorateMode = false;

	public GameObject uiNoDecorate;

	public bool popupActive = false;
	[HideInInspector] public PopupController watchAdGetCoinsPopup;
	public PopupController watchAdGetCoinsPopupPurchase;
	[HideInInspector] public PopupController watchAdToSpeedupPopup;
	public PopupController watchAdToSpeedupPopupPurchase;
    public ShopController shopController;

    public GamesManager gamesManager;
    public PanelAdController panelAd;

    public Trophies trophies;
    public FootballTrophies footballTrophies;
    public PopupController privacyPolicy;

	[HideInInspector]
	public bool unlockAll = false;
	[HideInInspector]
	public bool noAds = false;

	public IAPItem IAPobject;
    public Image IapFade;
    public GameObject restorePurchase;
    public GameObject iapShopParticles;

	public InputField debugPass;
	public GameObject debugObj;

    public GameObject poofFX;
    public GameObject toyInteractFX;

    public Skeleton[] skeletons;
    public int skeletonIndex = 0;

    public GameObject ClothesRack;

    public List<BedBehaviour> bedBehaviours = new List<BedBehaviour>();

    public GameObject noAdsButton;
    public TMPro.TextMeshProUGUI noAdsPrice;
    public NoAdsButtonScaler noAdsScaler;

    public GameObject fiveStarRate;
    public GameObject moreGameButton;
    public GameObject moreExciting;
    public GameObject healthNotice;
    public VideoBox videoBox;
    public GameObject contactUs;
    public GameObject TorvilorBox;
    public GameObject npc;


    /// <summary>
    /// Applies the unlock-all purchase. It hides the no-ads, restore and add-coins buttons, clears
    /// the purchase fade, sets unlockAll before refreshing the shop so prices update, and switches
    /// the ad service to the removed-ads state.
    /// </summary>
    public void FinalizeUnlockAllIAP()
    {
        noAdsButton.SetActive(false);
        SetIAPFade(0);
        unlockAll = true;
        shopController.RefreshShop();
        IAPobject.gameObject.SetActive(false);
        iapShopParticles.SetActive(false);
        coinsBar.addCoinsButton.gameObject.SetActive(false);
        CalneNor.AdServices.state = CalneNor.AdServices.AdState.RemoveAds;
        restorePurchase.gameObject.SetActive(false);
    }
    /// <summary>
    /// Same as FinalizeUnlockAllIAP but limited to ads: it sets noAds and leaves the shop and IAP
    /// object as they are.
    /// </summary>
    public void FinalizeUnlockNoAds()
    {
        noAdsButton.SetActive(false);
        SetIAPFade(0);
		noAds = true;
        CalneNor.AdServices.state = CalneNor.AdServices.AdState.RemoveAds;
        coinsBar.addCoinsButton.gameObject.SetActive(false);
        restorePurchase.gameObject.SetActive(false);
    }
    /// <summary>
    /// The overlay blocks input only while it is visible. For example, 0.5 gives a half-black
    /// overlay that catches raycasts, while 0 makes it transparent and lets clicks through.
    /// </summary>
    public void SetIAPFade(float _fadeValue)
    {
        IapFade.raycastTarget = false;
        if (_fadeValue != 0)
        {
            IapFade.raycastTarget = true;
        }
        IapFade.color = new Color(0, 0, 0, _fadeValue);
    }
    public void TrackPurchase()
    {

    }
    public void TrackNoAdsPurchase()
    {

    }

    

    /// <summary>
    /// Returns the active bed nearest to the animal that has at least one seat whose timer is not
    /// showing, or null if there is none. The 1000-unit sentinel is beaten by the first free bed,
    /// and because the comparison uses &lt;=, a tie goes to the later bed in the list.
    /// </summary>
    public BedBehaviour ClosestEmptyBed(AnimalBehaviour _animal)
    {
        bool emptyBedFound = false;
        Vector3 closestPos = new Vector3(1000, 1000, 1000);
        int bedIndex = 0;
        for (int i = 0; i < bedBehaviours.Count; i++)
        {
            if (bedBehaviours[i].gameObject.activeSelf)
            {
                for (int b = 0; b < bedBehaviours[i].timers.Length; b++)
                {
                    if (!bedBehaviours[i].timers[b].showing)
                    {
                        if (Vector3.Distance(bedBehaviours[i].transform.position, _animal.transform.position) <= Vector3.Distance(closestPos, _animal.transform.position))
                        {
                            closestPos = bedBehaviours[i].transform.position;
                            bedIndex = i;
                        }
                        emptyBedFound = true;
                    }
                }
            }
        }
        if (emptyBedFound)
        {
            return bedBehaviours[bedIndex];
        }
        else
        {
            return null;
        }
    }
	
	/// <summary>
	/// Each Play method only records the target scene index and marks the game as played. Update
	/// then fades out and loads the scene, so the click sound plays while the fade runs.
	/// </summary>
	public void PlayPostcard()
	{
        AIManager.instance.SaveMinigameStartTimes();
        playScene = 5;
		SavedData.SetInt(GamesList.Postcard.ToString() + "_isPlayed", 1);
		SoundController.instance.PlaySound(Sounds.ButtonClick);
	}

	public void PlayJumperV2()
	{
        SavedData.SetInt("PlayedJumperAfterUpdate", 1);
        AIManager.instance.SaveMinigameStartTimes();
        playScene = 2;
		SoundController.instance.PlaySound(Sounds.ButtonClick);
		SavedData.SetInt(GamesList.Jumper.ToString() + "_isPlayed", 1);
    }

    public void PlayDrawing()
    {
        AIManager.instance.SaveMinigameStartTimes();
        playScene = 3;
		SoundController.instance.PlaySound(Sounds.ButtonClick);
		SavedData.SetInt(GamesList.Drawing.ToString() + "_isPlayed", 1);
	}

	public void PlayBasketball()
	{
        AIManager.instance.SaveMinigameStartTimes();
        playScene = 4;
		SavedData.SetInt(GamesList.Basketball.ToString() + "_isPlayed", 1);
		SoundController.instance.PlaySound(Sounds.ButtonClick);
    }

	public void PlayFootball(){
        AIManager.instance.SaveMinigameStartTimes();
        playScene = 6;
		SavedData.SetInt(GamesList.Football.ToString() + "_isPlayed", 1);
		SoundController.instance.PlaySound(Sounds.ButtonClick);
    }

    public void GamesOpen()
    {
        uiGamesList.SetActive(true);
        gamesManager.ActivateGameList();
        DeactivateNoDecorateGroup();
        SoundController.instance.PlaySound(Sounds.ButtonClick);
    }
    public void GamesClose()
    {
        uiGamesList.SetActive(false);
        ActivateNoDecorateGroup();
        popupActive = false;
    }

	/// <summary>
	/// With an explicit index it returns that slot without checking occupancy. With -1 it returns
	/// the first slot where no newborn lies within 1 unit in x. For example, with slots {-6, -3, 0}
	/// and one newborn at x = -5.6, slot -6 is taken (0.4 &lt; 1) and -3 is returned. If every slot
	/// is taken, it falls through to 0.
	/// </summary>
	public float GetEggXPos(int _index = -1)
	{
		if(_index != -1)
		{
			return eggPositions[_index];

		}
		else
		{
			int positionCount = eggPositions.Length;
			for(int i = 0; i < positionCount; i ++)
			{
				bool available = true;
				int newbornCount = newborns.Count;
				for(int j = 0; j < newbornCount; j ++)
				{
					if( Mathf.Abs(eggPositions[i] - newborns[j].transform.position.x) < 1)
					{
						available = false;
						break;
					}
				}
				if(available)
				{
					return eggPositions[i];
				}
			}
		}
		return 0;
	}

	public void Youtube()
	{
		SoundController.instance.PlaySound(Sounds.ButtonClick);
		Application.OpenURL("https://www.youtube.com/c/ExampleStudioChannel");
	}

	public void MoreGames()
	{
	}

	public void PrivacyPolicy()
	{
		SoundController.instance.PlaySound(Sounds.ButtonClick);
		privacyPolicy.gameObject.SetActive(true);
	}

	public void ClosePrivacyPolicy()
	{
	}

	/// <summary>
	/// Starts the room only through the flag: on the next frame Update sees that gameStarted is set
	/// and inGame is not, fades out and calls GameStarted.
	/// </summary>
	public void StartGame()
	{
		if(SavedData.GetInt("tutorialMode", 0) == 0){
			tutorialMode = true;
		}

        TORVILOR.MagicTavernHelper.Track("enterMainpage");
        gameStarted = true;
		SoundController.instance.PlaySound(Sounds.ButtonClick);
	}

	/// <summary>
	/// Same as StartGame without the tutorial check, tracking call or sound.
	/// </summary>
	public void StartGameSave()
	{
		gameStarted = true;
	}

    public void CheckForItemsToBuy()
    {
        shopController.CanPurchaseNewEgg();
    }
	
	/// <summary>
	/// Opens the shop and hides the shop and games notifications through DeactivateNoDecorateGroup.
	/// The shop button's scale is reset in case a pulse animation left it enlarged.
	/// </summary>
	public void Shop()
	{
		selectedShop.SetActive(true);

        DeactivateNoDecorateGroup();
        shopController.RefreshShop();
        shopController.newItemNotification.HidePermanent();
		SoundController.instance.PlaySound(Sounds.ButtonClick);	
		uiShopButton.localScale = Vector3.one;
		
	}

	/// <summary>
	/// Closing the shop re-runs CanPurchaseNewEgg so the new-item notification can reappear once
	/// the panel is gone.
	/// </summary>
	public void ShopClose()
	{
		selectedShop.SetActive(false);
        ActivateNoDecorateGroup();
		popupActive = false;
        shopController.RefreshShop();
        shopController.CanPurchaseNewEgg();
	}

    private void ResetDraggableItems()
    {
        uiFoodBox.CancelInteraction();
        uiMilkBottle.CancelInteraction();
    }

    /// <summary>
    /// Maps the toggle to a mixer volume of 0 dB when on and -80 dB when off, and saves 1 or 0
    /// under "Music", which Start reads back with a default of on.
    /// </summary>
    public void ToggleMusic()
	{
        if (!skipSound)
        {
            SoundController.instance.PlaySound(Sounds.ButtonClick);
        }

        mixer.SetFloat("MusicVolume", toggleMusic.isOn ? 0 : -80);
		PlayerPrefs.SetInt("Music", toggleMusic.isOn ? 1 : 0);
	}
	/// <summary>
	/// Same mapping as ToggleMusic for the "SFXVolume" parameter and the "SFX" key.
	/// </summary>
	public void ToggleSFX()
	{
        if (!skipSound)
        {
            SoundController.instance.PlaySound(Sounds.ButtonClick);
        }

        mixer.SetFloat("SFXVolume", toggleSFX.isOn ? 0 : -80);
		PlayerPrefs.SetInt("SFX", toggleSFX.isOn ? 1 : 0);
	}

	/// <summary>
	/// Does nothing outside the room. Otherwise it only raises goBack, and Update performs the fade
	/// and GameStopped.
	/// </summary>
	public void Back()
	{
		if (!inGame) return;
		goBack = true;		
		
		WJUtils.HideAds();
		
		SoundController.instance.PlaySound (Sounds.ButtonExit);		
	}

	/// <summary>
	/// Searches the adult list only, so baby and egg ids are not found here and return null.
	/// </summary>
	public AnimalBehaviour FindAnimalByID(int id)
	{
		int l = animals.Count;
		for(int i = 0; i < l; i ++)
		{
			if(animals[i].animalData.id == id)
			{
				return animals[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Checks adults and then babies by the type's name. A baby match overwrites an adult match,
	/// and the result is Null when neither list has the type.
	/// </summary>
	public AnimalLifeTypes GetAnimalLifeType(string _skin)
	{
		AnimalLifeTypes result = AnimalLifeTypes.Null;

		int l = animals.Count;
		for(int i = 0; i < l; i ++)
		{
            if (animals[i].animalData != null)
			    if(animals[i].animalData.type.ToString() == _skin)
			    {
				    result = animals[i].animalData.lifeType;
				    break;
			    }
		}
		l = babyAnimals.Count;
		for (int i = 0; i < l; i++)
		{
			if(babyAnimals[i].animalData.type.ToString() == _skin)
			{
				result = babyAnimals[i].animalData.lifeType;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Type check across adults and babies; Update uses it to count the animal types not yet owned.
	/// </summary>
	public bool AnimalExists(AnimalTypes _skin)
	{
		bool result = false;

		int l = animals.Count;
		for(int i = 0; i < l; i ++)
		{
            if (animals[i].animalData != null)
			    if(animals[i].animalData.type == _skin)
			    {
				    result = true;
				    break;
			    }
		}
		l = babyAnimals.Count;
		for (int i = 0; i < l; i++)
		{
			if(babyAnimals[i].animalData.type == _skin)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// True only when the first adult of that type is at the Adult life stage; babies are not
	/// checked.
	/// </summary>
	public bool IsSkinActive(string _skin)
	{
		bool result = false;

		int l = animals.Count;
		for(int i = 0; i < l; i ++)
		{
			if(animals[i].animalData.type.ToString() == _skin)
			{
				result = animals[i].animalData.lifeType == AnimalLifeTypes.Adult;
				break;
			}
		}

		return result;
	}

    /// <summary>
    /// Places a gift and saves it at once, so LoadData can restore it. Level gifts sit at the next
    /// toy in line, and the method returns without creating anything when no toy is left. Other
    /// gifts sit at z = 1.5, coin gifts at z = -0.5, and a random x offset of up to 0.4 either way
    /// is added. Coin gifts carry 10 coins and set "CoinGiftActive".
    /// </summary>
    public void CreateGift(GiftboxType type, bool isCustomPos, Vector3 customPos, bool _playSound = true)
    {
        Vector3 pos = customPos;
        if (!isCustomPos)
        {
            pos.x = gameCamera.transform.position.x;
        }

        string giftId = "";
        if (type == GiftboxType.ItemLevel)
        {
            GameObject toy = ItemsDisplay.instance.GetNextItemInLine();
            if (toy != null)
            {
                giftId = toy.name;
                pos.x = toy.transform.position.x;
                pos.z = toy.transform.position.z;
                ExtendRoom();
            }
            else
            {
                return;
            }
        }
        else
        {
            pos.z = 1.5f;
        }

        if (type == GiftboxType.Coins)
        {
            SavedData.SetInt("CoinGiftActive", 1);
            pos.z = -0.5f;
        }

        pos.x += UnityEngine.Random.Range(-0.4f, 0.4f);
        pos.y = GetYFromZ(pos.z);

        GameObject giftbox = GameObject.Instantiate(prefabGiftCoins, pos, Quaternion.identity, gameParent);
        // Type and coin amount are stored as bytes; only Coins gifts get 10 coins, every other
        // type gets 0.
        GiftData giftData = new GiftData(pos.x, pos.z, (byte)type, (byte)((type == GiftboxType.Coins) ? 10 : 0), giftId);
        
        listGifts.list.Add(giftData);
        SaveGifts();

        Giftbox gift = giftbox.GetComponent<Giftbox>();
        gift.type = type;
        gift.giftData = giftData;
        gift.giftCoinsAmount = 10;

        if (_playSound)
        {
            SoundController.instance.PlaySound(Sounds.GiftAppear);
        }

        ExtendRoom();
    }
    /// <summary>
    /// Returns early if a matching machine already exists, so only one can be spawned. Animal eggs
    /// take an egg slot; the special spawn uses slot 18 and z = 3 instead of the default 0.25.
    /// </summary>
    public void SpawnObject(SpawnData spawnData, bool _specialSpawn=false)
    {
        if (spawnData.spawnType == SpawnType.MatchingMachine && machine != null)
        {
            return;
        }

        SoundController.instance.PlaySound(Sounds.Buy);

        Vector3 pos = Vector3.zero;
        pos.x = gameCamera.transform.position.x;
        if(spawnData.spawnType == SpawnType.Animal)
        {
            if(_specialSpawn)
            {
                pos.x = GetEggXPos(18);
            }
            else
            {
                pos.x = GetEggXPos(-1);
            }
        }
        pos.z = 0.25f;
        pos.y = GetYFromZ(pos.z);

        //Special condition: Christmas spawn here
        if(_specialSpawn)
        {
            pos.z = 3;
            pos.y = GetYFromZ(pos.z);
        }
        GameObject go = GameObject.Instantiate(spawnData.prefab, pos, Quaternion.identity, gameParent);
        switch(spawnData.spawnType)
        {
            case SpawnType.Animal:
                AnimalData animalData=new AnimalData();
                animalData.Init(spawnData.animalType, AnimalLifeTypes.Egg);
                // The special spawn keeps the id produced by AnimalData.Init. A normal egg takes
                // the next value of the animalId counter, saves it under "<type>Number" and saves
                // the advanced counter.
                if (_specialSpawn)
                {
                    SavedData.SetInt(spawnData.animalType+"Number", animalData.id);
                }
                else
                {
                    SavedData.SetInt(spawnData.animalType + "Number", animalId);
                    animalData.id = animalId ++;
                    SavedData.SetInt("AnimalId", animalId);
                
                    //Move camera to that location
                    float halfViewWidth = gameCamera.orthographicSize * gameCamera.aspect;
                    Vector3 cameraPos = gameCamera.transform.position;
                    cameraPos.x = Mathf.Clamp(pos.x, -roomWidthLeft + halfViewWidth, roomWidthRight - halfViewWidth);
                    gameCamera.transform.position = cameraPos;
                }

                go.GetComponent<AnimalBabyBehaviour>().SetAnimalData(animalData);

                break;
        }
    }

	/// <summary>
	/// Derives the height from the depth at a fixed ratio, so every object on the floor plane lines
	/// up the same way. For example, z = 0.25 gives about 0.091, and z = 2.7475 gives exactly 1.
	/// </summary>
	public float GetYFromZ(float z)
	{
		return z / 2.7475f;
	}

	/// <summary>
	/// Publishes the singleton and the static handles before any Start runs, and starts the scene
	/// with the fade overlay fully black.
	/// </summary>
	private void Awake()
	{		
		instance = this;

		imgFade.color = new Color (0,0,0, fade);

		coinsBar = _coinsBar;
		uiContainer = _uiContainer;
		uiCam = _uiCam;

        // ab test policy
		if (DeerCSUtils.IsOpenABTest) {
			if (DeerCSUtils.IsDType || DeerCSUtils.IsEType) {
				if (SavedData.GetString("FirstPlayGameDate", "") == "") {
					SavedData.SetString ("FirstPlayGameDate", 
											DateTime.Now.Year.ToString () + "/" + DateTime.Now.Month.ToString () + 
											"/" + DateTime.Now.Day.ToString ());
				}					
				if (SavedData.GetString ("FirstPlayGameDate", "") !=
					DateTime.Now.Year.ToString () + "/" + DateTime.Now.Month.ToString () + 
					"/" + DateTime.Now.Day.ToString ()) {
					if (SavedData.GetString ("TodayFirstIntoGameStr", "") !=
						DateTime.Now.Year.ToString () + "/" + DateTime.Now.Month.ToString () + 
						"/" + DateTime.Now.Day.ToString ()) {
						SavedData.SetString ("TodayFirstIntoGameStr", 
							DateTime.Now.Year.ToString () + "/" + DateTime.Now.Month.ToString () + 
							"/" + DateTime.Now.Day.ToString ());
						SavedData.SetInt ("TodayFirstIntoGame", 1);
					}
				}	
			}
		}

		restorePurchase.SetActive(false);
        noAdsButton.SetActive(false);
    }

	/// <summary>
	/// Static entry point called when an adult joins the room. It refreshes the egg-purchase and
	/// games notifications and, if the machine exists, its hint and idle animation.
	/// </summary>
	public static void AddNewAnimal(AnimalBehaviour _animal)
	{
		instance.animals.Add(_animal);
        instance.shopController.CanPurchaseNewEgg();
        instance.gamesManager.TryShowNotification();
        if (instance.machine != null)
        {
            instance.machine.matchingHint.TryShowHint();
            instance.machine.SetMachineIdleAnim();
        }
    }

	/// <summary>
	/// Stores x and z as two-decimal strings under key+"x" and key+"z"; y is not stored because
	/// callers derive it from z with GetYFromZ.
	/// </summary>
	public void SavePosition(string key, Vector3 pos)
	{
		SavedData.SetString(key+"x", pos.x.ToString("0.00"));
		SavedData.SetString(key+"z", pos.z.ToString("0.00"));
	}

	/// <summary>
	/// Returns y = 0, and a missing key reads as 0, so a position that was never saved comes back
	/// as the origin.
	/// </summary>
	public Vector3 GetPosition(string key)
	{
		return new Vector3(float.Parse(SavedData.GetString(key+"x", "0")), 0, float.Parse(SavedData.GetString(key+"z", "0")));

	}

	/// <summary>
	/// Serializes the whole trash list with JsonUtility and overwrites the saved copy. Callers
	/// invoke it after each change, so the list and the saved copy stay in step.
	/// </summary>
	public void SaveTrash()
	{
		string jsonTrash = JsonUtility.ToJson(listTrash);
		CalneNor.SavedData.SetJSON("TrashList", jsonTrash);
	}

    public void SaveGifts()
    {
        string gifts = JsonUtility.ToJson(listGifts);
        CalneNor.SavedData.SetJSON("GiftList", gifts);
    }

	/// <summary>
	/// Recomputes the room from its content first, then pushes one side out so x keeps a margin of
	/// 5. For example, with roomWidthRight 20 and x = 18, 18 + 5 &gt; 20 gives roomWidthRight 23
	/// and moves the right wall to 22. Because of the else-if, only one side can move per call.
	/// </summary>
	public void ExtendRoomWidth(float x)
	{
        ExtendRoom();
		float margin = 5;
		if(x - margin < -roomWidthLeft)
		{
			roomWidthLeft = -x + margin;
			leftWall.localPosition = new Vector3(-roomWidthLeft + 1, 2.1f, 5);
		}
		else if(x + margin > roomWidthRight)
		{
			roomWidthRight = x + margin;
			rightWall.localPosition = new Vector3(roomWidthRight - 1, 2.1f, 5);
		}
	}

	/// <summary>
	/// Sets both widths to the content extent plus 4, so the room can shrink as well as grow. For
	/// example, a content extent of (10, 15) gives left 14 and right 19, with walls at -13 and 18.
	/// </summary>
	public void ExtendRoom()
	{
		float margin = 4;
		Vector2 roomWidth = GetRoomWidth();
		roomWidthLeft = roomWidth.x + margin;
		roomWidthRight = roomWidth.y + margin;
		leftWall.localPosition = new Vector3(-roomWidthLeft + 1, 2.1f, 5);
		rightWall.localPosition = new Vector3(roomWidthRight - 1, 2.1f, 5);
	}

	/// <summary>
	/// Both bounds start at 0, so the result always includes x = 0. Null paintings and paintings
	/// marked willDestroy are ignored.
	/// </summary>
	private Vector2 GetPaintingsMinMax()
	{
		float min = 0;
		float max = 0;
		foreach (Painting painting in paintings)
		{
            if (painting != null)
            {
                if (!painting.willDestroy)
                {
                    if (painting.transform.position.x < min)
                    {
                        min = painting.transform.position.x;
                    }
                    if (painting.transform.position.x > max)
                    {
                        max = painting.transform.position.x;
                    }
                }
            }
		}
		return new Vector2(min, max);
	}

    /// <summary>
    /// Calls TryInitClothesRack first, which can spawn the rack gift as a side effect. Only the
    /// minimum takes the rack's x; the maximum stays 0.
    /// </summary>
    private Vector2 GetClothingRackMinMax()
    {
        TryInitClothesRack();

        float min = 0;
        float max = 0;
        if (ClothesRack.activeSelf)
        {
            min = ClothesRack.transform.position.x; 
        }
         
        return new Vector2(min, max);
    }

    /// <summary>
    /// Reads positions from the saved gift data rather than from gift objects, so gifts whose
    /// objects have not been created yet are still counted.
    /// </summary>
    private Vector2 GetGiftsMinMax()
    {
        float min = 0;
        float max = 0;
        foreach (GiftData _giftData in listGifts.list)
        {
            if (_giftData != null)
            {
                if (_giftData.x < min)
                {
                    min = _giftData.x;
                } 
                if (_giftData.x > max)
                {
                    max = _giftData.x;
                }
            }
        }
        return new Vector2(min, max);
    }

	/// <summary>
	/// Takes the lowest of all minimums and the highest of all maximums, each list including the
	/// fixed entries -4 and 4, and returns their absolute values. The result is therefore at least
	/// 4 on each side. For example, item and trophy minimums of -10 and -2 give a left extent of
	/// 10.
	/// </summary>
	private Vector2 GetRoomWidth()
	{
		Vector2 itemsMinMax = ItemsDisplay.instance.GetMinMax();
		Vector2 trophiesMinMax = trophies.GetMinMax();
        Vector2 footballTrophiesMinMax;
        if (footballTrophies.IsActive())
        {
            footballTrophiesMinMax = new Vector2(footballTrophies.transform.position.x + 2.5f, footballTrophies.transform.position.x + 2.5f);
        }
        else
        {
            footballTrophiesMinMax = Vector2.zero;
        }
            

        //Calculate painting minmax:
        Vector2 paintingsMinMax = GetPaintingsMinMax();

        Vector2 giftsMinMax = GetGiftsMinMax();

        Vector2 clothingRackMinMax = GetClothingRackMinMax();

        float[] mins = new float[]{itemsMinMax.x, trophiesMinMax.x, paintingsMinMax.x , giftsMinMax.x, clothingRackMinMax.x, footballTrophiesMinMax.x , -4};
        float[] maxs = new float[] {itemsMinMax.y, trophiesMinMax.y, paintingsMinMax.y, giftsMinMax.y, clothingRackMinMax.y,  footballTrophiesMinMax.x, 4};

        return new Vector2(Mathf.Abs(mins.Min()), Mathf.Abs(maxs.Max()));
	}

	/// <summary>
	/// Rebuilds the saved room. The order matters: trash first, then the toys on display,
	/// decorations, gifts (which snap to the next toy), shop ownership, coins, animals, the clothes
	/// rack and the machine, and finally the offline trash.
	/// </summary>
	void LoadData()
	{
		string json = CalneNor.SavedData.GetJSON("TrashList", null);
        int l, i;


        if (json != null)
		{
			listTrash = JsonUtility.FromJson<TrashList>(json);
			int l2 = listTrash.list.Count;
			// Each restored trash object keeps a reference to its data entry and the entry to its
			// object, so removing either side can find the other.
			for(int i2 = 0; i2 < l2; i2  ++)
			{
				Vector3 pos = Vector3.zero;
				pos.x = listTrash.list[i2].x;
				pos.z = listTrash.list[i2].z;
				pos.y = GetYFromZ(pos.z);
				GameObject go = GameObject.Instantiate(prefabsTrash[listTrash.list[i2].type], pos, Quaternion.identity, gameParent);
				go.GetComponent<Touchable>().trashData = listTrash.list[i2];
				listTrash.list[i2].go = go;
			}

		}

        // to get all existing toys
        ItemsDisplay.instance.DisplayItems();

        //Check inconsistenci on paintings and adjust scene
        if (newPainting > -1)
        {
            Vector3 pos = Vector3.zero;
            pos.x = paintings[newPainting].transform.position.x;
        }

        l = decorations.Count;
        for (i = 0; i < l; i++)
        {
            // maybe null after remove some of decorations
            if (decorations[i] != null)
                decorations[i].Init();
        }
        json = CalneNor.SavedData.GetJSON("GiftList", null);
        if (json != null)
        {
            listGifts = JsonUtility.FromJson<GiftList>(json);
            int l2 = listGifts.list.Count;
            bool makeSound = true;
            // Level gifts move to the current next toy and take its gift name. Any other gift
            // saved at x = 0 is moved to that toy, or skipped when no toy remains; a skipped gift
            // stays in listGifts.
            for (int i2 = 0; i2 < l2; i2++)
            {
                Vector3 pos = Vector3.zero;
                pos.x = listGifts.list[i2].x;
                pos.z = listGifts.list[i2].z;

                GameObject toy = ItemsDisplay.instance.GetNextItemInLine();
                if (toy != null && listGifts.list[i2].type == (int)GiftboxType.ItemLevel)
                {
                    if (toy.transform.position.x != pos.x)
                    {
                        listGifts.list[i2].x = pos.x = toy.transform.position.x;
                        pos.z = toy.transform.position.z;
                    }
                    listGifts.list[i2].giftName = ItemsDisplay.instance.GetToyGiftNameByItem(toy);
                }
                else
                {
                    //If gift is not itemgift but posx is 0. correct gift pos to reward item.
                    if (pos.x == 0)
                    {
                        if (toy != null)
                        {
                            pos.x = toy.transform.position.x;
                            pos.z = toy.transform.position.z;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }

                pos.y = GetYFromZ(pos.z);
                // The gift sound plays once per load however many gifts are restored.
                if (makeSound)
                {
                    SoundController.instance.PlaySound(Sounds.GiftAppear);
                    makeSound = false;
                }
                float halfViewWidth = gameCamera.orthographicSize * gameCamera.aspect;

                // Every gift except the last is created at once. The last one waits 0.5 s in
                // LateGiftShow, while the camera ends up centred on its position.
                if (i2 != l2 - 1)
                {
                    GameObject giftbox = GameObject.Instantiate(prefabGiftCoins, pos, Quaternion.identity, gameParent);
                    Giftbox gift = giftbox.GetComponent<Giftbox>();
                    gift.type = (GiftboxType)listGifts.list[i2].type;
                    gift.giftCoinsAmount = listGifts.list[i2].coinAmount;
                    gift.giftData = listGifts.list[i2];
                    listGifts.list[i2].go = giftbox;
                    ExtendRoom();
                }
                else
                {
                    ExtendRoom();
                    StartCoroutine(LateGiftShow(i2, pos));
                }
                Vector3 cameraPos = gameCamera.transform.position;
                cameraPos.x = Mathf.Clamp(pos.x, -roomWidthLeft + halfViewWidth, roomWidthRight - halfViewWidth);
                gameCamera.transform.position = cameraPos;



            }
        }
        

        animalId = CalneNor.SavedData.GetInt("AnimalId", 0);
        uiGames.SetActive(CalneNor.SavedData.GetInt("GamesUnlocked", 0) == 1);
		shopController.RefreshShop();
		
		// Shop items bought earlier are marked owned and their price buttons hidden, based on
		// "Shop" + item name flags.
		foreach(ShopItemData sid in this.selectedShopItems)
		{
            if (CalneNor.SavedData.GetInt("Shop" + sid.name, 0) == 1)
            {
                if (sid.priceButton != null)
                    sid.priceButton.gameObject.SetActive(false);
                sid.owned = true;
                
            }
		}


		coinsBar.value = SavedData.GetInt ("Coins", 0);
		coinsBar.text.text = coinsBar.value.ToString();

		// Each animal type stores its life stage under its enum name, with -1 meaning the type is
		// absent. Values above 1 are restored as adults, and lower values as eggs or babies with
		// the id saved under "<type>Number".
		l = System.Enum.GetNames(typeof(AnimalTypes)).Length;
		for(int i2 = 0; i2 < l; i2 ++)
		{
			int savedLifeType = SavedData.GetInt( ((AnimalTypes)i2).ToString(), -1);
			if(savedLifeType >= 0)
			{
				Vector3 pos = GetPosition( ((AnimalTypes)i2).ToString());
				// The saved z is replaced by a random depth from 0.00 to 1.99 in 0.01 steps, so
				// adults do not stack at the positions where they were saved.
				pos.z = Random.Range(0, 200) / 100f;
				pos.y = GetYFromZ(pos.z);
				if(savedLifeType>1)
				{
					GameObject go = GameObject.Instantiate(prefabAnimal, pos, Quaternion.identity, gameParent);
                    Saveable saveable = go.AddComponent<Saveable>();
                    saveable.key = ((AnimalTypes)i2).ToString();

					AnimalBehaviour animal = go.GetComponent<AnimalBehaviour>();
					animal.forceInit = true;
					animal.initAs = (AnimalTypes)i2;
					animal.lifeType = (AnimalLifeTypes)savedLifeType;
					animal.InitStart();
                    AddNewAnimal(animal);

					// Centres the camera on the adult that just received an item and plays its hat
					// effect, then clears the request so it runs once.
					if(recipientAnimal == i2)
					{
						ExtendRoom();
						float halfViewWidth = gameCamera.orthographicSize * gameCamera.aspect;
						Vector3 cameraPos = gameCamera.transform.position;
						cameraPos.x = Mathf.Clamp(pos.x, -roomWidthLeft + halfViewWidth, roomWidthRight - halfViewWidth);
						gameCamera.transform.position = cameraPos;
						recipientAnimal = -1;
						animal.ShowHatReceiveFX();
					}
				}
				else
				{
					pos.z = 0.25f;
					pos.y = GetYFromZ(pos.z);

					//Special condition: Christmas spawn here
					if(SavedData.GetInt("ChristmasGiftCollected", 0) == 1 && i2 == (int)AnimalTypes.unicat)
					{
						pos.z = 3;
						pos.y = GetYFromZ(pos.z);
					}

					AnimalData animalData=new AnimalData();
					animalData.Init((AnimalTypes)i2, (AnimalLifeTypes)savedLifeType);
					animalData.id = SavedData.GetInt(((AnimalTypes)i2).ToString() + "Number", 0);
					GameObject go = GameObject.Instantiate(prefabAnimalBaby, pos, Quaternion.identity, gameParent);
					go.GetComponent<AnimalBabyBehaviour>().SetAnimalData(animalData);
                    Saveable saveable = go.AddComponent<Saveable>();
                    saveable.key = ((AnimalTypes)i2).ToString();
                }
			}
		}

        TryInitClothesRack();

        // The machine is restored only after "MatchingMachine" is set to 1, and only its x and z
        // come from the save.
        if(SavedData.GetInt("MatchingMachine", 0) == 1)
        {
            Vector3 pos = GetPosition("MatchingMachine");
            pos.y = GetYFromZ(pos.z);
            GameObject go = GameObject.Instantiate(prefabMatchingMachine, pos, Quaternion.identity, gameParent);

            machine = go.GetComponent<Machine>();

            Saveable saveable = go.AddComponent<Saveable>();
            saveable.key = "MatchingMachine";
        }

        //On Launch, check the time since exit to spawn new objects.
        DateTime lastTime = DateTime.Parse(SavedData.GetString("LastTime", DateTime.Now.ToString()));
        // The trash cap grows with the adult count: 5 for one adult, 8 for two, 10 for three, and
        // count + 8 from four upward.
        int max = 5;
        if(animals.Count == 2)
        {
            max = 8;
        }
        else if(animals.Count == 3)
        {
            max = 10;
        }
        else if (animals.Count >= 4)
        {
            max = animals.Count + 8;
        }

        // One piece per adult per full 300 s away, capped by max and reduced by the trash already
        // present. For example, 3600 s away with 3 adults gives 12 * 3 = 36, capped at 10; with 4
        // pieces already present, 6 are spawned. A negative result spawns nothing.
        int objectsStillToSpawn = Mathf.Min(max, Mathf.FloorToInt((float)(DateTime.Now.Subtract(lastTime).TotalSeconds/300)) * animals.Count) - listTrash.list.Count;

		// Room bounds are refreshed first because the random trash x is drawn from them, one unit
		// inside each edge.
		ExtendRoom();
		for(int i2 =0 ; i2 < objectsStillToSpawn; i2 ++)
		{
			// Draws from 0 to Length - 2 and shifts values of 3 and above up by one, so type 3 is
			// never picked here and the last prefab still can be. For example, with 6 prefabs the
			// draw 0..4 maps to {0, 1, 2, 4, 5}. Type 3 is the one CreateCoinInstance uses.
			int type = Random.Range(0, prefabsTrash.Length - 1);
			if(type >= 3)
			{
				type ++;
			}
			Vector3 pos = new Vector3(Random.Range(-roomWidthLeft + 1, roomWidthRight - 1), 0, Random.Range(0f, 2f));
			pos.y = GetYFromZ(pos.z);
			GameObject go = GameObject.Instantiate(prefabsTrash[type], pos, Quaternion.identity, gameParent);
			TrashData trashData = new TrashData(go.transform.position.x, go.transform.position.z, (byte)type, 1);
			go.GetComponent<Touchable>().trashData = trashData;	
			listTrash.list.Add(trashData);
			SaveTrash();

		}
	}

    /// <summary>
    /// Creates the last restored gift after 0.5 s, taking its data from listGifts by index, so the
    /// list must not be reordered before the delay ends.
    /// </summary>
    IEnumerator LateGiftShow(int _index, Vector3 _pos)
    {
        yield return new WaitForSeconds(0.5f);
        GameObject giftbox = GameObject.Instantiate(prefabGiftCoins, _pos, Quaternion.identity, gameParent);
        Giftbox gift = giftbox.GetComponent<Giftbox>();
        gift.type = (GiftboxType)listGifts.list[_index].type;
        gift.giftCoinsAmount = listGifts.list[_index].coinAmount;
        gift.giftData = listGifts.list[_index];
        listGifts.list[_index].go = giftbox;
    }

    /// <summary>
    /// Shows the rack only when it has been bought. Otherwise it hides the rack and, as soon as any
    /// adult has a hat, offers the rack through a gift; InitClothesRackGift makes sure that gift is
    /// created only once.
    /// </summary>
    void TryInitClothesRack()
    {
        ClothesRack.SetActive(false);
        if (SavedData.GetInt("ClothesRackOwned", 0) == 1)
        {
            ClothesRack.SetActive(true);
            return;
        }

        foreach(AnimalBehaviour animal in animals)
        {
            if(animal.DoesHatExist())
            {
                InitClothesRackGift();
                return;
            }
        }
    }

    void InitClothesRackGift()
    {
        if (SavedData.GetInt("ClothesRackUnlocked", 0) == 0)
        {
            SavedData.SetInt("ClothesRackUnlocked", 1);

            //Spawn gift
            CreateGift(GiftboxType.ClothesRack, true, ClothesRack.transform.position, true);
        }
    }

	/// <summary>
	/// Creates a type-3 trash object. The integer overload of Random.Range excludes its upper
	/// bound, so x is -13 or -12, with z from 0 to 2. The object is saved like any other trash.
	/// </summary>
	public GameObject CreateCoinInstance()
	{
		int type = 3;
		Vector3 pos = new Vector3(Random.Range(-13, -11), 0, Random.Range(0f, 2f));
		pos.y = GetYFromZ(pos.z);    
		GameObject go = GameObject.Instantiate(prefabsTrash[type], pos, Quaternion.identity, gameParent);
		TrashData trashData = new TrashData(go.transform.position.x, go.transform.position.z, (byte)type, 1);
		go.GetComponent<Touchable>().trashData = trashData;	
		listTrash.list.Add(trashData);
		SaveTrash();
		return go;
	}

    public void DebugExit()
    {
        Application.Quit();
    }

	public void DebugClick()
	{
	}

	public void DebugCheckPass()
	{
		if(debugPass.text == "")
		{
			DebugMode(true);
		}
		else
		{
			debugPass.gameObject.SetActive(false);
			DebugMode(false);
		}
	}

	public void DebugMode(bool _value)
	{
		debugObj.SetActive(_value);
		debugPass.gameObject.SetActive(false);
	}
	
    /// <summary>
    /// Updates the no-ads price label from the store only while ads have not been removed, then
    /// rescales the button to fit the text.
    /// </summary>
    public void SetNoAdsPrice()
    {
        if (!noAds)
        {
            noAdsPrice.text = Purchaser.instance.GetPriceString(Purchaser.PRODUCT_NO_ADS);
            noAdsScaler.ScaleButton();
        }
            
    }

	/// <summary>
	/// Order matters here. Channel-specific buttons and the default shop are set up first. If
	/// inGame is already true, the room starts without a fade; otherwise the return flag is
	/// cleared. The audio toggles are restored before skipSound is cleared.
	/// </summary>
	void Start () 
	{

        LocalNotification.ClearNotifications();

        ItemSystemMigrator.instance.TryMigrateItems();

        if (Debug.isDebugBuild) emergencyDebugExit.SetActive(true);

        //huawei dont have health notice
        if (WJUtils.GetChannelName() == "HUAWEI" || WJUtils.GetChannelName() == "HUAWEI_GAME")
        {
            healthNotice.SetActive(false);
        }

        //OP have more exciting
        if (WJUtils.GetChannelName() == "OPPO" )
        {
            moreExciting.SetActive(true);
        }else{
            moreExciting.SetActive(false);
        }

        if (WJUtils.GetChannelName() == "VIVO") {
            contactUs.SetActive(true);
        } else {
            contactUs.SetActive(false);
        }

        selectedShop = uiShop ;	
		selectedShopItems = shopItems;

		uiMenu.SetActive(true);

		SkeletonData data = skeletonDataToLoad.GetSkeletonData(true);
        // One Spine skeleton is built per AnimalTypes value except the last, all from the same
        // skeleton data.
        int animalTypeCount = System.Enum.GetNames(typeof(AnimalTypes)).Length - 1;
		skeletons = new Spine.Skeleton[animalTypeCount];
		for(int i = 0; i < animalTypeCount; i ++)
		{
			skeletons[i] = new Spine.Skeleton(data);
		}

		if(inGame)
		{
			gameStarted = true;
			GameStarted();
            // The store popup is opened once, 0.5 s after the first return from the jump game, for
            // the D and E test groups while something is still left to buy; the flag is set to 2
            // so it does not repeat.
            if (SavedData.GetInt("FirstIntoJumpGame", 0) == 1 && DeerCSUtils.IsOpenABTest && (DeerCSUtils.IsDType || DeerCSUtils.IsEType) && !PopupStore.IsAlreadyGetAll())
            {
                SavedData.SetInt("FirstIntoJumpGame", 2);
                StartCoroutine(OpenPopupStore());
            }
        }else{			
			SavedData.SetInt( "Return_from_Torvilor", 0 );
		}

		ScaleByZ.offs = 0;

		Application.targetFrameRate = 60;
		timeBetweenAnimalInteraction = _timeBetweenAnimalInteraction;
		animalInteractionCountdown = timeBetweenAnimalInteraction;

		toggleMusic.isOn = PlayerPrefs.GetInt("Music", 1) == 1;
		toggleSFX.isOn = PlayerPrefs.GetInt("SFX", 1) == 1;

		matchingMachineUnlocked = (SavedData.GetInt("MatchingMachineUnlocked", 0) == 1);

		skipSound = false;

    }
    /// <summary>
    /// Restores the "CoinGiftActive" flag when a coin gift object is found under gameParent.
    /// </summary>
    public void CheckIfGiftExists()
    {
        int childCount = gameParent.childCount;
        for (int i = 0; i < childCount; i++)
        {
            if (gameParent.GetChild(i).GetComponent<Giftbox>() != null)
            {
                if (gameParent.GetChild(i).GetComponent<Giftbox>().type == GiftboxType.Coins)
                {
                    if (SavedData.GetInt("CoinGiftActive", 0) != 1)
                    {
                        SavedData.SetInt("CoinGiftActive", 1);
                    }
                }
                
            }
        }
    }
    /// <summary>
    /// Seconds since the Unix epoch in UTC, cast to int.
    /// </summary>
    int GetTime()
    {
        System.DateTime timeStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        return (int)(System.DateTime.UtcNow - timeStart).TotalSeconds;

    }

    /// <summary>
    /// Schedules the earliest egg notification, records the exit time and "LastTime", which
    /// LoadData uses for offline trash, and flushes SavedData.
    /// </summary>
    private void OnApplicationQuit()
    {
        AddHatchNotification();

        SavedData.SetInt("appExitTime", GetTime());
        
        SavedData.SetString("LastTime", DateTime.Now.ToString());

        AIManager.instance.ClearLoadFlags();


        SavedData.Save();
	}

    /// <summary>
    /// Besides clearing SavedData, deletes the saved drawings Picture0.png to Picture3.png from
    /// persistent storage.
    /// </summary>
    public void ClearData()
    {
        SavedData.Clear();

        for (int i = 0; i < 4; i++)
        {
            string fileName = Application.persistentDataPath + "/Picture" + i + ".png";
            if (System.IO.File.Exists(fileName))
            {
                System.IO.File.Delete(fileName);
            }
        }
    }

    /// <summary>
    /// Saves, destroys everything under the game and decoration parents, restores the menu UI and
    /// reloads scene 1. Update clears inGame and gameStarted before calling this.
    /// </summary>
    void GameStopped()
    {
		SavedData.Save();

		decorateMode = false;
		uiNoDecorate.SetActive(!decorateMode);
		gameParent.gameObject.SetActive(!decorateMode);

		int l = gameParent.childCount;
		for(int i = 0; i < l; i ++)
		{
			Destroy(gameParent.GetChild(i).gameObject);
		}

		l = decorateParent.childCount;
		for(int i = 0; i < l; i ++)
		{
			Destroy(decorateParent.GetChild(i).gameObject);
		}

		uiMenu.SetActive(true);
		uiGame.SetActive(false);

		SceneManager.LoadScene(1);
	}

	/// <summary>
	/// LoadData calls ExtendRoom, which reads trophy and painting positions, so the trophies and
	/// paintings are initialised before it. Reward coroutines started here run their effects after
	/// 0.5 s, once the room exists.
	/// </summary>
	void GameStarted()
	{
        moreGameButton.transform.SetParent(uiGame.transform);

        if (PlayerPrefs.GetInt("gameLaunched") != 1)
		{
			PlayerPrefs.SetInt("gameLaunched", 1);
		}

		Vector3 giftPos = Vector3.zero;
		giftPos.x = gameCamera.transform.position.x;
		giftPos.z = 2.5f;
		giftPos.y = GetYFromZ(giftPos.z);

        uiMenu.SetActive(false);
		uiGame.SetActive(true);		

        footballTrophies.Init();

        trophies.InitTrophies();

		if(SavedData.GetInt("scrollToTrophy", 0) == 1)
		{
			Vector3 cameraPos = gameCamera.transform.position;
			cameraPos.x = trophies.transform.position.x;
			gameCamera.transform.position = cameraPos;

			StartCoroutine(GiveBasketballReward());
		}
		else
		{
            trophies.DisplayNewTrophy();
        }

        // Widens the room so the football trophy fits with a full half view to its right, then
        // centres the camera on it and pays footballWinReward coins.
        if (SavedData.GetInt("ScrollToFootballTrophy", 0) == 1)
        {
            ExtendRoomWidth(footballTrophies.transform.position.x + gameCamera.orthographicSize * gameCamera.aspect);
            Vector3 cameraPos = gameCamera.transform.position;
            cameraPos.x = footballTrophies.transform.position.x;
            gameCamera.transform.position = cameraPos;
            StartCoroutine(GiveFootballReward());
        }
		
		int l = paintings.Length;
		for(int i = 0; i < l; i ++)
		{
            paintings[i].InitPainting();
		}

		LoadData();

		if(newPainting > -1)
		{
			//Move camera to that location
			float halfViewWidth = gameCamera.orthographicSize * gameCamera.aspect;
			Vector3 cameraPos = gameCamera.transform.position;
			cameraPos.x = Mathf.Clamp(paintings[newPainting].transform.position.x, -roomWidthLeft + halfViewWidth, roomWidthRight - halfViewWidth);
			gameCamera.transform.position = cameraPos;

			StartCoroutine(GivePaintingCoins(newPainting));

			newPainting = -1;
			SoundController.instance.PlaySound(Sounds.BoxOpen);

		}

		//Only the first time
		if(babyAnimals.Count == 0 && animals.Count == 0)
		{
			GameObject go = GameObject.Instantiate(prefabAnimalBaby, giftPos, Quaternion.identity, gameParent);
            AnimalData animalData=new AnimalData();
            animalData.Init(AnimalTypes.cat, AnimalLifeTypes.Egg);
			SavedData.SetInt("catNumber",animalId);
            animalData.id= animalId++;
			SavedData.SetInt("AnimalId", animalId);
            go.GetComponent<AnimalBabyBehaviour>().SetAnimalData(animalData);
           
		}
		ActivateNoDecorateGroup ();

        // The saved NPC position is read before InitNPC replaces npc; the prefab's position is the
        // default when nothing was saved.
        float torvilorLastX = PlayerPrefs.GetFloat("Npc_Torvilor_Pos_X", npc_Torvilor.transform.position.x);
        float torvilorLastY = PlayerPrefs.GetFloat("Npc_Torvilor_Pos_Y", npc_Torvilor.transform.position.y);

        InitNPC();

        // The NPC stays hidden until the box has been claimed. The box is shown when it was shown
        // before but not claimed, or when adults exist and it was never claimed; touching it sets
        // the claim flag and reveals the NPC.
        if (SavedData.GetInt("Item_TorvilorBox_claimed", 0) != 1)
        {
            npc.SetActive (false);
        }
        if ((SavedData.GetInt ("Item_TorvilorBox_showed", 0) == 1 && SavedData.GetInt ("Item_TorvilorBox_claimed", 0) != 1) || (animals.Count>0 && SavedData.GetInt ("Item_TorvilorBox_claimed", 0) == 0)) {
            Debug.LogError ("===========");
            TorvilorBox.SetActive (true);
            TorvilorBox.GetComponent<Giftbox> ().onTouched = () => {
                SavedData.SetInt ("Item_TorvilorBox_claimed", 1);
                Debug.LogError ("Init Torvilor------------->>");
                npc.SetActive (true);
            };
        }

        // Moves the NPC and both particle effects to the saved position, with the effects 1.5
        // units above the NPC. After returning from the NPC scene, the back effect plays after 0.5
        // s and the camera moves to the NPC.
        if (npc != null)
        {
            Vector3 torvilorPos = new Vector3(torvilorLastX, torvilorLastY, npc.transform.position.z);
            npc.transform.position = torvilorPos;
            click.gameObject.transform.position = torvilorPos + new Vector3(0, 1.5f, 0);
            back.gameObject.transform.position = torvilorPos + new Vector3(0, 1.5f, 0);
            if (SavedData.GetInt("Return_from_Torvilor", 0) == 1)
            {
                if (back != null)
                {
                    Invoke("ShowBackPar", 0.5f);
                }
                instance.camMovement.MovePosition(npc.transform.position.x);
            }
                
        }


        fiveStarRate.SetActive(true);

        InitPurchaseItem();
        BannerLogic.ShowBanner(Common.AdsPosition.Top, false, false);

        //ab policy
        if (DeerCSUtils.IsOpenABTest) {			
			if (DeerCSUtils.IsDType || DeerCSUtils.IsEType) {
				if (SavedData.GetInt ("TodayFirstIntoGame", 0) == 1 && !PopupStore.IsAlreadyGetAll ()) {
					SavedData.SetInt ("TodayFirstIntoGame", 0);
					StartCoroutine (OpenPopupStore ());
				}
			}
		}
    }
    void ShowBackPar()
    {
        back.Play();
    }
    public ParticleSystem click;//精灵第一次出现的时候特效
    public ParticleSystem back;
    public GameObject npc_Torvilor;
    /// <summary>
    /// Builds the NPC and keeps its collider off for 1 s through EnabledFenrefenTouch. A click sets
    /// playScene to 7. Pressing stores the offset between the NPC and the touch, dragging moves the
    /// NPC within GetLimit unless a popup is open, and releasing saves the position to PlayerPrefs.
    /// </summary>
    public void InitNPC()
    {
        Vector3 dragOffset = Vector3.zero;
        npc = ZJCommon.createFenrefenNpc(npc_Torvilor);
        npc.GetComponent<PolygonCollider2D>().enabled = false;
        EventTriggerListener triggerLis = npc.GetComponent<EventTriggerListener>();
        GameUtils.AddClickEvent(npc, (GameObject go, PointerEventData point) =>
        {
            instance.playScene = 7;
            if (click != null)
            {
                click.Play();
            }
        });
        GameUtils.AddTouchEvent(npc, (GameObject go, PointerEventData point) => {
            // Keeps the grab point under the finger; without the offset, the NPC would jump so
            // that its pivot sat under the touch.
            dragOffset = go.transform.position - Camera.main.ScreenToWorldPoint(point.position);
        },
(GameObject go, PointerEventData point) =>
{
    isDragging = true;
},
(GameObject go, PointerEventData point) => {
    if (instance.popupActive)
    {
        return;
    }
    Vector3 touchPos = Camera.main.ScreenToWorldPoint(point.position) + dragOffset;
    Vector3 pos = new Vector3(touchPos.x, touchPos.y, go.transform.position.z);
    pos = GetLimit(pos);
    go.transform.position = pos;
    click.gameObject.transform.position = pos + new Vector3(0, 1.5f, 0);
    back.gameObject.transform.position = pos + new Vector3(0, 1.5f, 0);
    // The last pointer event is kept so Update can scroll the camera while the finger rests near a
    // screen edge.
    dragPoint = point;
},
(GameObject go, PointerEventData point) =>{
    PlayerPrefs.SetFloat("Npc_Torvilor_Pos_X", go.transform.position.x);
    PlayerPrefs.SetFloat("Npc_Torvilor_Pos_Y", go.transform.position.y);

    isDragging = false;
},
null
        );
        Model fenrefenMC = npc.GetComponent<Model>();
        fenrefenMC.setAutoAnimationEnable(true, 0, 13);
        fenrefenMC.setAutoAnimationFromConfig();
        click.gameObject.transform.position = npc.transform.position + new Vector3(0, 1.5f, 0);
        back.gameObject.transform.position = npc.transform.position + new Vector3(0, 1.5f, 0);
        Invoke("EnabledFenrefenTouch", 1);
    }

    void EnabledFenrefenTouch()
    {
        if (npc != null)
        {
            npc.GetComponent<PolygonCollider2D>().enabled = true;
        }
    }

    public float limit_Top;//上边缘限制
    public float limit_Bottom;//下边缘限制
    /// <summary>
    /// Keeps x at least 2 units inside the room edges and y between limit_Bottom and limit_Top.
    /// </summary>
    Vector3 GetLimit(Vector3 pos)
    {
        if (pos.x > roomWidthRight-2)
        {
            pos.x = roomWidthRight-2;
        }
        if (pos.x < -roomWidthLeft+2)
        {
            pos.x = -roomWidthLeft+2;
        }
        if (pos.y > limit_Top)
        {
            pos.y = limit_Top;
        }
        if (pos.y < limit_Bottom)
        {
            pos.y = limit_Bottom;
        }
        return pos;
    }

	/// <summary>
	/// Plays the star effect after 0.25 s and, 0.5 s later, pays the saved painting coin count plus
	/// one, then resets that count to 0. For example, a saved count of 2 pays 3 coins.
	/// </summary>
	IEnumerator GivePaintingCoins(int _painting)
	{
		yield return new WaitForSeconds(0.25f);
		Instantiate(prefabFXStars, new Vector3(paintings[_painting].transform.position.x, 3.4f, 6), Quaternion.identity);
        yield return new WaitForSeconds(0.5f);

        CoinSpawner.instance.SpawnCoins(new Vector3(paintings[_painting].transform.position.x, paintings[_painting].transform.position.y, paintings[_painting].transform.position.z - 4.5f), 0.4f, (SavedData.GetInt("CoinsFromPainting", 0)+1));
		SavedData.SetInt("CoinsFromPainting", 0);
    }

	/// <summary>
	/// Uses trophieLevel - 1 as an index, so at least one trophy level must exist when this runs;
	/// it also clears the scroll flag and widens the room to the trophy.
	/// </summary>
	IEnumerator GiveBasketballReward()
	{
		yield return new WaitForSeconds(0.5f);
		trophies.DisplayNewTrophy();
		Instantiate(prefabFXStars, new Vector3(trophies.trophies[trophies.trophieLevel - 1].transform.position.x, 3.4f, 6), Quaternion.identity);
		SoundController.instance.PlaySound(Sounds.BoxOpen);
		SavedData.SetInt("scrollToTrophy", 0);
        ExtendRoomWidth(trophies.transform.position.x + 2.5f);
	}

    IEnumerator GiveFootballReward()
    {
        yield return new WaitForSeconds(0.5f);
        Instantiate(prefabFXStars, new Vector3(footballTrophies.transform.position.x, 3.4f, 6), Quaternion.identity);
        SavedData.SetInt("ScrollToFootballTrophy", 0);
        SoundController.instance.PlaySound(Sounds.BoxOpen);
        CoinSpawner.instance.SpawnCoins(new Vector3(footballTrophies.transform.position.x, footballTrophies.transform.position.y, footballTrophies.transform.position.z - 3), 0.4f, footballWinReward);
    }

	/// <summary>
	/// Also hides any global message. At 2 alpha per second, a full fade from 0 takes about 0.5 s;
	/// the method returns true once the alpha reaches 1.
	/// </summary>
	private bool FadeOut()
	{
        if (GlobalMessage.IsActive())
        {
            GlobalMessage.Hide();
        }

        fade += Time.deltaTime * 2;
		imgFade.color = new Color (0,0,0, fade);
		if(fade >= 1)
		{
			return true;
		}
		return false;
	}

    public void ClickMoreExciting()
    {
        Debug.LogWarning("MoreExciting is clicked------------->");
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        WJUtils.CallAction_Void(7000,"");
    }

    public void ContactUsButton()
    {
        Debug.LogWarning("ContactUsButton is clicked------------->");
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        WJUtils.ShowMessageBox ("客服邮箱：support@mail.example");
    }

    /// <summary>
    /// Does nothing once the gold product is owned. Only one popup instance is kept per variant:
    /// the D and E test groups get the purchase variant, everyone else gets the ad popup. The fade
    /// overlay is moved to the top of the UI afterwards.
    /// </summary>
    public void OpenWatchAdGetCoinsPopUp()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        if (Common.IsPurchasedIapId(StoreTemplate.Tem("Gold").IapId))
        {
            return;
        }
        if (DeerCSUtils.IsOpenABTest) {
            if (DeerCSUtils.IsDType || DeerCSUtils.IsEType) {
                if (watchAdGetCoinsPopupPurchase != null) {
                    return;
                }
                GameObject go = Object.Instantiate (watchAdGetCoinsPopupPurchasePrefabs);
                go.transform.SetParent (canvas.transform, false);
                watchAdGetCoinsPopupPurchase = go.gameObject.GetComponent<PopupController> ();
            } else {
                if (watchAdGetCoinsPopup != null) {
                    return;
                }
                watchAdGetCoinsPopup = CreatePopup (Popups.WatchAdGetCoins).GetComponent <PopupController> ();
            }
		} else {
			if (watchAdGetCoinsPopup != null) {
				return;
			}
			watchAdGetCoinsPopup = CreatePopup (Popups.WatchAdGetCoins).GetComponent <PopupController> ();
		}
		if (videoBox != null) {
			videoBox.PlayAniClicked();
		}
		imgFade.transform.SetAsLastSibling ();
        DeactivateNoDecorateGroup();
    }

    /// <summary>
    /// Same single-instance pattern as the coins popup; both variants receive the egg whose
    /// hatching would be sped up.
    /// </summary>
    public void OpenWatchAdToSpeedUpPopUp(AnimalBabyBehaviour _egg)
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        if (DeerCSUtils.IsOpenABTest) {
            if (DeerCSUtils.IsDType || DeerCSUtils.IsEType) {
                if (watchAdToSpeedupPopupPurchase != null) {
                    return;
                }
                GameObject go = Object.Instantiate (watchAdToSpeedupPopupPurchasePrefabs);
                go.transform.SetParent (canvas.transform, false);
                watchAdToSpeedupPopupPurchase = go.gameObject.GetComponent<PopupController> ();
                watchAdToSpeedupPopupPurchase.SetAnimalBaby (_egg);
            } else {
                if (watchAdToSpeedupPopup != null) {
                    return;
                }
                watchAdToSpeedupPopup = CreatePopup (Popups.AdSkipEggHatching).GetComponent <PopupController> ();
                watchAdToSpeedupPopup.SetAnimalBaby (_egg);
            }
        } else {
            if (watchAdToSpeedupPopup != null) {
                return;
            }
            watchAdToSpeedupPopup = CreatePopup (Popups.AdSkipEggHatching).GetComponent <PopupController> ();
            watchAdToSpeedupPopup.SetAnimalBaby (_egg);
        }
        imgFade.transform.SetAsLastSibling();
        DeactivateNoDecorateGroup();
    }

    /// <summary>
    /// Despite the name, this only cancels dragging of the food box and milk bottle and hides the
    /// shop and games notifications; it is called whenever a panel or popup opens.
    /// </summary>
    public void DeactivateNoDecorateGroup()
    {
		ResetDraggableItems ();

        shopController.newItemNotification.Hide();
        gamesManager.gamesNotification.Hide();
    }
    public void ActivateNoDecorateGroup()
    {
        shopController.CanPurchaseNewEgg();
        gamesManager.TryShowNotification();
    }

    /// <summary>
    /// The prefab is chosen by the enum's integer value, so prefabsPopup must be ordered the same
    /// way as Popups. The egg and machine references are set only when they are passed in.
    /// </summary>
    public GameObject CreatePopup(Popups popup, AnimalBabyBehaviour abb = null, Machine machine = null)
    {
        PopupController newPopup = Instantiate(prefabsPopup[(int)popup]).GetComponent<PopupController>();
        newPopup.transform.SetParent(canvas.transform, false);
        if (abb != null)
        {
            newPopup.abb = abb;
        }
        if (machine != null)
        {
            newPopup.machine = machine;
        }
        return newPopup.gameObject;
    }

    /// <summary>
    /// The milk bottle is offered only while at least one hatched newborn exists.
    /// </summary>
    public void ActivateMilkBottleUI()
    {
        if (newbornsHatched.Count > 0)
        {
            uiMilkBottle.GetComponent<ItemMilkBottle>().ShowWithDelay();
        }
        else
        {
            uiMilkBottle.GetComponent<ItemMilkBottle>().Hide();
        }
    }

    public static void SetBabyCollidersActive(bool _value)
    {
        foreach (AnimalBabyBehaviour baby in instance.babyAnimals)
        {
            CircleCollider2D collider = baby.GetComponentInChildren<CircleCollider2D>();
            if (collider != null)
            {
                collider.enabled = _value;
            }
        }
    }

    /// <summary>
    /// Finds the shortest remaining time among egg timers that are showing and schedules a single
    /// notification for it; the hasValue check makes the first timer found win before any
    /// comparison is made.
    /// </summary>
    private void AddHatchNotification()
    {
        bool hasValue = false;
        TimeSpan timeLeft = default(TimeSpan);
        int eggs = newborns.Count;
        for (int i = 0; i <eggs ; i++)
        {
            if(newborns[i].timer.showing)
            {
                TimeSpan eggTimeLeft = newborns[i].timer.targetTime - DateTime.Now;
                if(eggTimeLeft < timeLeft || !hasValue)
                {
                    hasValue = true;
                    timeLeft = eggTimeLeft;
                }
            }
        }

        if (hasValue)
        {
            LocalNotification.SendNotification(timeLeft, "Smolsies", "Egg is ready!", Color.white, true, true, true, "notify_icon_small", "notif");
        }
    }

	/// <summary>
	/// Runs the time save, the NPC edge scroll, the machine unlock check and the interaction
	/// countdown every frame, then the fade state machine; while a fade-out is in progress, the
	/// fade-in code below it does not run.
	/// </summary>
	void Update()
	{
		if(inGame)
		{
			saveTimeTimer -= Time.deltaTime;
			if(saveTimeTimer <= 0)
			{
				saveTimeTimer = 1;
				SavedData.SetString("LastTime", DateTime.Now.ToString());
			}
		}

        if(isDragging)
        {
            // Within 128 px of an edge, the depth runs from 0 to 1 and the camera moves at 16 *
            // depth units per second. For example, a touch 64 px from the right edge gives 0.5, or
            // 8 units per second. The NPC moves with the camera only on frames when the camera x
            // actually changed.
            if (dragPoint.position.x > Screen.width - 128)
            {
                edgeDepth = (dragPoint.position.x - (Screen.width - 128)) / 128;
                float cameraX = instance.camMovement.MovePosition(Time.deltaTime * 16 * edgeDepth);
                if (lastCameraX != cameraX)
                {
                    lastCameraX = cameraX;
                    Vector3 npcPos = npc.transform.position + new Vector3(Time.deltaTime *16 * edgeDepth, 0, 0);
                    npcPos = GetLimit(npcPos);
                    npc.transform.position = npcPos;
                    click.gameObject.transform.position = npcPos + new Vector3(0, 1.5f, 0);
                    back.gameObject.transform.position = npcPos + new Vector3(0, 1.5f, 0);
                }
            }
            else if(dragPoint.position.x < 128)
            {
                edgeDepth = (128 - dragPoint.position.x) / 128;
                float cameraX = instance.camMovement.MovePosition(-Time.deltaTime * 16 * edgeDepth);
                if (lastCameraX != cameraX)
                {
                    lastCameraX = cameraX;
                    Vector3 npcPos = npc.transform.position - new Vector3(Time.deltaTime * 16 * edgeDepth, 0, 0);
                    npcPos = GetLimit(npcPos);
                    npc.transform.position = npcPos;
                    click.gameObject.transform.position = npcPos + new Vector3(0, 1.5f, 0);
                    back.gameObject.transform.position = npcPos + new Vector3(0, 1.5f, 0);
                }
            }
        }


        //Matching Machine -> activate when not all animal types are available and animalnumber > 1
        int typesAvailable = System.Enum.GetNames(typeof(AnimalTypes)).Length - 1;
        int typesLocked = 0;
        for (int i = 0; i < typesAvailable; i++)
        {
            if (!AnimalExists((AnimalTypes)i))
            {
                typesLocked++;
            }
        }
        // The machine unlocks once at least two adults exist and some type is still missing. The
        // unlock is saved, so it happens only once, and it spawns the machine gift at x = 0.
        bool shouldBeUnlocked = (this.animals.Count >= 2 && typesLocked > 0);
        if (!matchingMachineUnlocked)
        {
            if (shouldBeUnlocked)
            {
                //Unlocked -> Never again lock
                matchingMachineUnlocked = true;
                SavedData.SetInt("MatchingMachineUnlocked", 1);

                //spawn gift
                CreateGift(GiftboxType.MatchingMachine, true, Vector3.zero, true);
            }
        }

		animalInteractionCountdown -= Time.deltaTime;

        if (animals.Count > 0)
        {
            uiFoodBox.gameObject.SetActive(true);
        }

		// Priority order: leaving the room, then loading a minigame, then entering the room. Each
		// branch returns, so the fade-in below does not run during a fade-out.
		if(goBack)
		{
			if(FadeOut())
			{
				inGame = false;
				goBack = false;
				gameStarted = false;
                GameStopped();
			}
			return;
		}else if(playScene > 0)
		{
			if(FadeOut())
			{
				WJUtils.HideAds();
				Common.ShowChartBoostOutGame();				
				SceneManager.LoadScene(playScene);
				SavedData.SetInt("Return_from_Torvilor", 0);
				if(SavedData.GetInt("tutorialMode", 0) == 0){
					tutorialMode = false;
					SavedData.SetInt("tutorialMode", 1);
				}
			}
			return;
		}else if(!inGame && gameStarted)
		{
			if(FadeOut())
			{
				inGame = true;
				gameStarted = false;
				GameStarted();
			}
			return;
		}
        if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu))
        {
            WJUtils.CallAction_Void(16,"");
        }

		// Fades the overlay back in after a scene change; the alpha may go slightly below 0 before
		// it is applied.
		if(fade > 0)
		{
			fade -= Time.deltaTime*2;
		}
		imgFade.color = new Color (0,0,0, fade);
	}

	/// <summary>
	/// A global throttle shared by all animals: the first caller after the countdown runs out gets
	/// true and restarts the countdown, and callers before that get false.
	/// </summary>
	public static bool AnimalsCanInteract()
	{
		if(animalInteractionCountdown <= 0)
		{
			animalInteractionCountdown = timeBetweenAnimalInteraction;
			return true;
		}
		return false;
	}

    /// <summary>
    /// Compares only x against the main camera's visible half width; height and depth are not
    /// checked.
    /// </summary>
    public static bool ObjIsInCameraArea(GameObject obj)
    {
        float halfViewWidth = (Camera.main.orthographicSize * Camera.main.aspect);
        return (obj.transform.position.x >= Camera.main.transform.position.x - halfViewWidth && obj.transform.position.x <= Camera.main.transform.position.x + halfViewWidth);
    }

	/// <summary>
	/// Animals within 4 units of a ball that still has interest head for the ball. Otherwise they
	/// get a random point 2 units inside the room walls, with depth between 0.4 and 3; the returned
	/// y holds that depth.
	/// </summary>
	public static Vector2 newDestinationForAnimal(AnimalBehaviour animal)
	{

        if (instance.ball != null && instance.ball.interestTimer > 0 && Vector3.Distance(instance.ball.transform.position, animal.transform.position) < 4)
        {
            return new Vector2(instance.ball.transform.position.x, instance.ball.transform.position.z);
        }
        else
        {
            return new Vector2(Random.Range(-instance.roomWidthLeft + 2, instance.roomWidthRight - 2), Random.Range(0.4f, 3));
        }

	}

    public static Vector2 newDestinationWithClearPath(AnimalBehaviour animal)
    {
        Vector3 animalPos = animal.transform.position;
        animalPos.y += 0.6f;
        Vector2 destination = newDestinationForAnimal(animal);
        Vector3 destinationPos = new Vector3(destination.x, 0.6f, destination.y);
        
        return destination;
    }

	/// <summary>
	/// The height term 4h * t(1 - t) is 0 at both ends and h at t = 0.5, and it is added to the
	/// straight line between the two endpoint heights. For example, h = 2 and t = 0.25 add 1.5.
	/// </summary>
	public static  Vector3 Parabola(Vector3 start, Vector3 end, float height, float t)
	{
		Func<float, float> f = x => -4 * height * x * x + 4 * height * x;
		
		var mid = Vector3.Lerp(start, end, t);	

		return new Vector3(mid.x, f(t) + Mathf.Lerp(start.y, end.y, t), mid.z);
	}

	/// <summary>
	/// Handles an animal dropped at the touch point. Adults dropped on a free machine pod are
	/// placed in that pod, then toys and beds get a chance through the new component and, if it
	/// does not handle the drop, the old one.
	/// </summary>
	public static void OnAnimalRelease(AnimalBehaviour animal, DorvaraTouch _touch)
	{
		if(!animal.CanInteract()) return;
		// The animal's own collider is switched off during the probe so that the point test finds
		// what lies under the animal, not the animal itself.
		animal.touchableCollider.enabled = false;
		GameObject go = GetCollisionObject(animal.gameObject, _touch.pos);
		animal.touchableCollider.enabled = true;
		if (go == null)
			return;

        //Matching machine check
        if (instance.machine != null)
        {
            if (instance.machine.gameObject.activeSelf)
            {
                if (go.CompareTag("MachinePod") && animal.lifeType == AnimalLifeTypes.Adult)
                {
                    if (go.name == "pod1_snap")
                    {
                        if (!instance.machine.isPod1Ocupied())
                        {
                            instance.machine.putAnimalInPod1(animal);
                        }
                    }
                    else if (go.name == "pod2_snap")
                    {
                        if (!instance.machine.isPod2Ocupied())
                        {
                            instance.machine.putAnimalInPod2(animal);
                        }
                    }
                }
            }
        }


		if (!TryEquipItemNew(go.GetComponent<Collideable>(), animal))
		{
			TryEquipItemOld(go.GetComponent<Touchable>(), animal);
		}
	}

	/// <summary>
	/// A toy takes precedence over a bed. For a bed, the first empty seat is reserved on the animal
	/// before the bed begins equipping; it returns false when nothing was equipped, so the caller
	/// can fall back.
	/// </summary>
	private static bool TryEquipItemNew(Collideable _collidable, AnimalBehaviour _animal)
	{
		if (_collidable == null) { return false; }

		ToyBase toy = _collidable.toy;
		if (toy != null)
		{
			toy.EquipToy(_animal, selfEquipped: false);
			return true;
		}

		BedBehaviour bed = _collidable.bed;
		if (bed != null)
		{
			for (int i = 0, max = bed.timers.Length; i < max; ++i)
			{
				if (bed.IsSeatEmpty(i))
				{
					_animal.InitBedSeatData(i, true, false);
					bed.BeginEquip(_animal, false);
					return true;
				}
			}
		}

		return false;
	}

	private static void TryEquipItemOld(Touchable _touachable, AnimalBehaviour _animal)
	{
		if (_touachable == null) { return; }
        ToyBase toy = _touachable.toy;
        if (toy != null)
        {
			toy.EquipToy(_animal, selfEquipped: false);
        }
        BedBehaviour bed = _touachable.bed;
        if (bed != null)
        {
            for (int i = 0, max = bed.timers.Length; i < max; ++i)
            {
                if (bed.IsSeatEmpty(i))
                {
					_animal.InitBedSeatData(i, true, false);
					bed.BeginEquip(_animal, false);
                    return;
                }
            }
        }
	}
    /// <summary>
    /// Returns the object of a 2D collider found at the point, or null.
    /// </summary>
    public static GameObject GetCollisionObject(GameObject obj, Vector3 pos)
    {
        Collider2D col = Physics2D.OverlapPoint(pos);
        if (col == null) return null;
        return col.gameObject;
    }

    /// <summary>
    /// Treats the object's transform position as a screen point, converts it to world space and
    /// tests a box the size of its local scale.
    /// </summary>
    public static GameObject GetOverlapBoxObj(GameObject _obj)
    {
        Collider2D col = Physics2D.OverlapBox(instance.gameCamera.ScreenToWorldPoint(_obj.transform.position), _obj.transform.localScale, 0);
        if (col == null) return null;
        return col.gameObject;
    }

    /// <summary>
    /// Returns true only the first time the store reports the product as bought, because the
    /// product's IapId flag is then set to 1. This keeps InitPurchaseItem from granting coins or
    /// sending tracking again on later launches.
    /// </summary>
    public bool CheckPurchase(string name)
    {
        if (WJUtils.IsInAppPurchased(StoreTemplate.Tem(name).IapId, null) && SavedData.GetInt(StoreTemplate.Tem(name).IapId, 0) == 0)
        {
            SavedData.SetInt(StoreTemplate.Tem(name).IapId, 1);

            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies each purchase the store newly reports. Unlock-all removes ads, spawns the special
    /// eggs and adds 99999 coins; gold adds 99999 coins; the other products only send tracking,
    /// with the source read from the product's "IapSource" PlayerPrefs key (1 or 2).
    /// </summary>
    public void InitPurchaseItem()
    {
        //unlock all
        if (CheckPurchase("GetAll"))
        {
            WJUtils.SetAdsRemoved(true);
            WJUtils.HideAds();
            Store.instance.SpawnUnicatEggs();
            int tempC = SavedData.GetInt("Coins", 0);
            coinsBar.value = tempC + 99999;
            coinsBar.text.text = coinsBar.value.ToString();
            SavedData.SetInt("Coins", tempC + 99999);
            TORVILOR.MagicTavernHelper.Track("iap", 1, "", 1, 1);
            TORVILOR.MagicTavernHelper.Track("pay", 1,"畅玩包","12,CNY");
        }
		if(CheckPurchase("NoAds"))
		{
            WJUtils.SetAdsRemoved(true);
            WJUtils.HideAds();
            TORVILOR.MagicTavernHelper.Track("iap", 1, "", 23, 1);
            TORVILOR.MagicTavernHelper.Track("pay", 1, "移除广告(插屏&banner)", "1,CNY");
        }

        if (CheckPurchase("Gold"))
        {
            int tempC = SavedData.GetInt("Coins", 0);
            coinsBar.value = tempC + 99999;
            coinsBar.text.text = coinsBar.value.ToString();
            SavedData.SetInt("Coins", tempC + 99999);
            if (PlayerPrefs.GetInt("GoldIapSource", 0) == 1)
            {
                TORVILOR.MagicTavernHelper.Track("iap", 1, "", 3, 1);
                TORVILOR.MagicTavernHelper.Track("pay", 1, "无限金币", "6,CNY");
            }
            if (PlayerPrefs.GetInt("GoldIapSource", 0) == 2)
            {
                TORVILOR.MagicTavernHelper.Track("iap", 1, "", 3, 3);
                TORVILOR.MagicTavernHelper.Track("pay", 3, "无限金币", "6,CNY");
            }
        }
        if (CheckPurchase("Suit"))
        {
            if (PlayerPrefs.GetInt("SuitIapSource", 0) == 1)
            {
                TORVILOR.MagicTavernHelper.Track("iap", 1, "", 5, 1);
                TORVILOR.MagicTavernHelper.Track("pay", 1, "莉比公主套装", "2,CNY");
            }
            if (PlayerPrefs.GetInt("SuitIapSource", 0) == 2)
            {
                TORVILOR.MagicTavernHelper.Track("iap", 1, "", 5, 5);
                TORVILOR.MagicTavernHelper.Track("pay", 5, "莉比公主套装", "2,CNY");
            }
        }
        if (CheckPurchase("Hatch"))
        {
            if (PlayerPrefs.GetInt("HatchIapSource", 0) == 1)
            {
                TORVILOR.MagicTavernHelper.Track("iap", 1, "", 2, 1);
                TORVILOR.MagicTavernHelper.Track("pay", 1, "无限秒孵化", "9,CNY");
            }
            if (PlayerPrefs.GetInt("HatchIapSource", 0) == 2)
            {
                TORVILOR.MagicTavernHelper.Track("iap", 1, "", 2, 2);
                TORVILOR.MagicTavernHelper.Track("pay", 2, "无限秒孵化", "9,CNY");
            }
        }
        if (CheckPurchase("Revive"))
		{
            if (PlayerPrefs.GetInt("ReviveIapSource", 0) == 1)
            {
                TORVILOR.MagicTavernHelper.Track("iap", 1, "", 4, 1);
                TORVILOR.MagicTavernHelper.Track("pay", 1, "无限复活", "3,CNY");
            }
            if (PlayerPrefs.GetInt("ReviveIapSource", 0) == 2)
            {
                TORVILOR.MagicTavernHelper.Track("iap", 1, "", 4, 4);
                TORVILOR.MagicTavernHelper.Track("pay", 4, "无限复活", "3,CNY");
            }
        }

		if (CheckPurchase("Egg1"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 6, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第一个蛋", "1,CNY");
        }
		if (CheckPurchase("Egg2"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 7, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第二个蛋", "1,CNY");
        }
		if (CheckPurchase("Egg3"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 8, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第三个蛋", "1,CNY");
        }
		if (CheckPurchase("Egg4"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 9, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第四个蛋", "1,CNY");
        }
		if (CheckPurchase("Egg5"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 10, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第五个蛋", "1,CNY");
        }
		if (CheckPurchase("Egg6"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 11, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第六个蛋", "1,CNY");
        }
		if (CheckPurchase("Egg7"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 12, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第七个蛋", "1,CNY");
        }
		if (CheckPurchase("Egg8"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 13, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第八个蛋", "1,CNY");
        }
		if (CheckPurchase("Egg9"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 14, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第九个蛋", "1,CNY");
        }
		if (CheckPurchase("Egg10"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 15, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 1, "秒孵化第十个蛋", "1,CNY");
        }
		if (CheckPurchase("Egg11"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 16, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第十一个蛋", "1,CNY");
        }
		if (CheckPurchase("Egg12"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 17, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第十二个蛋", "2,CNY");
        }
		if (CheckPurchase("Egg13"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 18, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第十三个蛋", "2,CNY");
        }
		if (CheckPurchase("Egg14"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 19, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第十四个蛋", "2,CNY");
        }
		if (CheckPurchase("Egg15"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 20, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第十五个蛋", "3,CNY");
        }
		if (CheckPurchase("Egg16"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 21, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第十六个蛋", "3,CNY");
        }
		if (CheckPurchase("Egg17"))
		{
			TORVILOR.MagicTavernHelper.Track("iap", 1, "", 22, 2);
            TORVILOR.MagicTavernHelper.Track("pay", 2, "秒孵化第十七个蛋", "3,CNY");
        }
    }
    
	/// <summary>
	/// The 0.5 s delay lets the room finish loading before the store popup opens.
	/// </summary>
	IEnumerator OpenPopupStore()
	{
		yield return new WaitForSeconds(0.5f);
		Store.instance.OnStoreButtonClicked();
	}

	
	/// <summary>
	/// Drag state shared between the NPC pointer callbacks and Update's edge scroll; lastCameraX
	/// detects when the camera has stopped at the room edge.
	/// </summary>
	private bool isDragging = false;
	private float edgeDepth = 0;
	private float lastCameraX = 0;
	PointerEventData dragPoint;
}
