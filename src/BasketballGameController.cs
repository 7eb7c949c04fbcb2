/*
 * Runs the basketball game. Once every animal's animations are ready, the animals get the skins of
 * the player's grown-up pets and line up off screen on the left; the first one walks to the cannon.
 * Each basket pays its coins, moves the progress bar one step and sets up the next basket from
 * levels; the animal goes back to the end of the row. A miss costs the animal. Reaching the
 * trophy's number of baskets wins it; losing every animal offers the continue popup, then the lose
 * popup. Leaving fades out and loads the room (1), or this game again (4) on Restart.
 */
using System.Collections.Generic;
using CalneNor;
using TORVILOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BasketballGameController : MonoBehaviour
{
    public static BasketballGameController instance;

    public PopupController watchAdPopUp;
    public PopupController watchAdPopUpPurchase;
    public PopupController winPopUp;
    public PopupController losePopUp;
    public ParticleController winParticles;

    public Image imgFade;
    public CoinsBar coinsBar;
    public GameObject canvas;
    public GameObject prefabCoin;
    public GameObject coinHitFX;

    public BasketballProgress progress;
    public BasketballReward reward;
    public int[] trophieLevels;

    [Header("Levels")]
    public LevelData[] levels;
    public Transform basket;
    public GameObject[] basketSizes;
    public Transform[] basketPositions;
    public float basketMoveRange = 1.5f;
    public float basketSlowSpeed = 1f;
    public float basketFastSpeed = 2.5f;

    [Header("Animals")]
    public List<BasketballAnimal> animals;
    public List<BasketballAnimal> gamePlayAnimals = new List<BasketballAnimal>();
    public Transform cannonMount;

    public BasketballGameState gameState;
    public int baskets;

    LevelData level;
    int trophyLevel;
    float basketMoveTime;
    float fade = 1f;
    int backType = 1;   // 1: lost or left, 2: won a trophy
    bool retry;

    void Awake()
    {
        instance = this;
        imgFade.color = new Color(0f, 0f, 0f, fade);

        MonoSingleton<MTUtils>.Instance.StartMiniGame("Basketball");
        RenveVanHelper.Track("gameStart", "Basketball");
    }

    void Start()
    {
        BannerLogic.ShowBanner(Common.AdsPosition.Top);
        MusicController.instance.PlayBasketballSoundtrack();

        coinsBar.value = SavedData.GetInt("Coins", 0);
        coinsBar.text.text = coinsBar.value.ToString();

        trophyLevel = SavedData.GetInt("trophieLevel", 0);
        progress.InitTrophy();
    }

    /// <summary>
    /// Waits for BasketballAnimal.Update to set every animal up, since that also sets it Ready.
    /// </summary>
    void StartGame()
    {
        var skins = new List<string>();
        for (int i = 1; i < 19; i++)
        {
            if (SavedData.GetInt(((AnimalTypes)i).ToString(), 0) == 3)
                skins.Add(((AnimalTypes)i).ToString());
        }

        for (int i = 0; i < animals.Count; i++)
        {
            if (skins.Count > 0)
            {
                animals[i].skeleton.Skeleton.SetSkin(skins[i % skins.Count]);
                animals[i].skeleton.Skeleton.SetSlotsToSetupPose();
            }

            animals[i].gameController = this;
            LineUp(animals[i], i);
            gamePlayAnimals.Add(animals[i]);
        }

        InitLevel();
        gameState = BasketballGameState.Gameplay;
        MountNextAnimal();
    }

    void LineUp(BasketballAnimal _animal, int _index)
    {
        _animal.rb.isKinematic = true;
        _animal.rb.useGravity = false;
        _animal.shadow.SetActive(false);
        _animal.InitOffSreenPosition(_index);
    }

    /// <summary>
    /// Sends the first waiting animal to the cannon unless one is already on its way, in the cannon
    /// or in the air. An animal back from a basket joins the row of waiting animals first.
    /// </summary>
    public void MountNextAnimal()
    {
        BasketballAnimal next = null;
        bool busy = false;

        for (int i = 0; i < gamePlayAnimals.Count; i++)
        {
            var animal = gamePlayAnimals[i];

            if (animal.state == BasketballAnimalState.AddToRow || animal.state == BasketballAnimalState.Init)
                LineUp(animal, i);

            if (animal.state == BasketballAnimalState.MoveToTarget || animal.state == BasketballAnimalState.Ready || animal.state == BasketballAnimalState.InAir)
                busy = true;
            else if (next == null && animal.state == BasketballAnimalState.Init)
                next = animal;
        }

        if (busy || next == null || gameState != BasketballGameState.Gameplay)
            return;

        next.SetTarget(cannonMount);
        next.GoToTarget();
    }

    /// <summary>
    /// The game is lost when every animal left has missed and is leaving the stage.
    /// </summary>
    public void CheckGameState()
    {
        if (gameState != BasketballGameState.Gameplay)
            return;

        foreach (var animal in gamePlayAnimals)
        {
            if (animal.state != BasketballAnimalState.RemoveFromScreen && animal.state != BasketballAnimalState.MoveOffScreen)
                return;
        }

        ShowWatchAddPopUp();
    }

    public void IncreaseLevel()
    {
        baskets++;

        if (level.rewardType == RewardType.Gift)
            SoundController.instance.PlaySound(Sounds.GiftAppear);

        // progress is inactive once every trophy is won.
        if (gameState != BasketballGameState.Gameplay || !progress.isActive || baskets < trophieLevels[trophyLevel])
            return;

        // The popup's trophy reads trophieLevel when it is enabled.
        SavedData.SetInt("trophie" + trophieLevels[trophyLevel] + "owned", 1);
        SavedData.SetInt("trophieLevel", trophyLevel + 1);
        SavedData.SetInt("scrollToTrophy", 1);

        backType = 2;
        gameState = BasketballGameState.Win;
        SoundController.instance.PlaySound(Sounds.BasketBallWin);
        winParticles.PlayParticlesWithDelay();
        winPopUp.gameObject.SetActive(true);
    }

    public void InitLevel()
    {
        level = levels[Mathf.Min(baskets, levels.Length - 1)];

        reward.InitReward(level);
        reward.Show();
        BasketballCoinReward.instance.SetUp(Mathf.Clamp(level.coinValue, 1, 5));

        for (int i = 0; i < basketSizes.Length; i++)
            basketSizes[i].SetActive(i == (int)level.basketSize);

        basketMoveTime = 0f;
        basket.position = basketPositions[(int)level.basketPosition].position;
    }

    void MoveBasket()
    {
        var movement = level.basketMovement;
        if (movement == BasketMovement.None)
            return;

        basketMoveTime += Time.deltaTime;

        var speed = movement == BasketMovement.VerticalFast || movement == BasketMovement.HorizontalFast ? basketFastSpeed : basketSlowSpeed;
        var axis = movement == BasketMovement.VerticalSlow || movement == BasketMovement.VerticalFast ? Vector3.up : Vector3.right;
        basket.position = basketPositions[(int)level.basketPosition].position + axis * (Mathf.Sin(basketMoveTime * speed) * basketMoveRange);
    }

    void ShowWatchAddPopUp()
    {
        gameState = BasketballGameState.WatchAdToContinue;

        if (DeerCSUtils.IsOpenABTest && (DeerCSUtils.IsDType || DeerCSUtils.IsEType))
            watchAdPopUpPurchase.gameObject.SetActive(true);
        else
            watchAdPopUp.gameObject.SetActive(true);
    }

    public void UserHideWatchAddPopUp()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        HideWatchAddPopUp();

        gameState = BasketballGameState.Lose;
        losePopUp.gameObject.SetActive(true);
    }

    void HideWatchAddPopUp()
    {
        watchAdPopUp.gameObject.SetActive(false);
        watchAdPopUpPurchase.gameObject.SetActive(false);
    }

    public void ShowAd()
    {
        if (Common.CHANNEL_TEST)
        {
            PartialRestart();
            return;
        }

        CalneNor.CalneNor.instance.getFreeType = GetFreeType.Basketball;

        if (Common.IsGetFreeRewardVideoReady())
            WJUtils.PlayGetFreeRewardVideo("purchase_live_Basketball", true);
        else
            GlobalMessage.Show(null);
    }

    /// <summary>
    /// Continue after losing: every animal comes back to the row and play goes on.
    /// </summary>
    public void PartialRestart()
    {
        BannerLogic.ShowBanner(Common.AdsPosition.Top);
        HideWatchAddPopUp();

        gamePlayAnimals.Clear();
        for (int i = 0; i < animals.Count; i++)
        {
            LineUp(animals[i], i);
            gamePlayAnimals.Add(animals[i]);
        }

        gameState = BasketballGameState.Gameplay;
        MountNextAnimal();
    }

    public void Back()
    {
        if (gameState == BasketballGameState.Exit)
            return;

        SoundController.instance.PlaySound(Sounds.ButtonClick);
        gameState = BasketballGameState.Exit;
    }

    public void Restart()
    {
        if (gameState != BasketballGameState.Exit)
            retry = true;

        Back();
    }

    bool FadeOut()
    {
        if (GlobalMessage.IsActive())
            GlobalMessage.Hide();

        fade += Time.deltaTime;
        imgFade.color = new Color(0f, 0f, 0f, fade);
        return fade >= 1f;
    }

    void Update()
    {
        switch (gameState)
        {
            case BasketballGameState.Init:
                if (animals.TrueForAll(a => a.animList.isInitialized))
                    StartGame();
                break;

            case BasketballGameState.Gameplay:
                MoveBasket();
                break;

            case BasketballGameState.WatchAdToContinue:
                if (CalneNor.CalneNor.instance.currentGetFreeKey == "purchase_live_Basketball")
                {
                    CalneNor.CalneNor.instance.currentGetFreeKey = "";
                    PartialRestart();
                }
                else if (CalneNor.CalneNor.instance.currentGetFreeKey == "GetFreeFailed")
                {
                    CalneNor.CalneNor.instance.currentGetFreeKey = "";
                }
                break;

            case BasketballGameState.Exit:
                if (FadeOut())
                {
                    WJUtils.HideAds();
                    Common.ShowChartBoostOutGame();

                    MonoSingleton<MTUtils>.Instance.EndMiniGame("Basketball");
                    RenveVanHelper.Track("gameEnd", "Basketball", MonoSingleton<MTUtils>.Instance.playminigametime, backType);

                    SceneManager.LoadScene(retry ? 4 : 1);
                }
                return;
        }

        if (fade > 0f)
        {
            fade = Mathf.Max(0f, fade - Time.deltaTime * 2f);
            imgFade.color = new Color(0f, 0f, 0f, fade);
        }

        // Android back key
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu))
            gameState = BasketballGameState.Exit;
    }
}
