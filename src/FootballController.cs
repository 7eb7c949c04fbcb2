/*
 * Runs one round of the football mini-game: it picks a level from the saved win count,
 * instantiates it, and lets taps pass the ball from the active player to another player or into
 * the goal. Awake selects and loads the level before Start collects that level's enemies and
 * players, so the two must run in that order. Update handles input, the fade back to the menu,
 * ball sorting and polling for the rewarded-ad result. EndGame records wins and shows popups,
 * while ContinueLevel and Reload restore play, all sharing activePlayer, lastPlayer, camOffset and
 * the enemy lists.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using CalneNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FootballController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so other scripts can reach the running controller; a later Awake would
    /// replace it.
    /// </summary>
    public static FootballController instance;

    public PopupController watchAdToContinuePopUp;
    public PopupController watchAdToContinuePopUpPurchase;
    public PopupController winPopUp;
    public PopupController losePopUp;

    public Image imgFade;
    public FootballTrophies trophies;

    public ParticleController winParticles;
    public GameObject enemyPrefab;
    public GameObject homeButton;

    /// <summary>
    /// canControl is false while the ball is travelling or the round has ended; taps made then go
    /// through CheckForAditionalInput.
    /// </summary>
    public Player activePlayer;
    public Player lastPlayer;
    public FootballGameState gameState;

    public bool gameEnded;
    public bool obstacleWasHit;
    public TextMeshProUGUI levelText;
    public GameObject testPanel;

    [Header("Levels")]
    public List<GameObject> allLevels;

    [Header("Camera settings")]
    public float cameraSpeed = 2.3f;
    public iTween.EaseType cameraEaseType = iTween.EaseType.easeOutExpo;

    /// <summary>
    /// Enemies placed in the loaded level; FindEnemies refills this list after each load.
    /// </summary>
    private List<Enemy> enemies;
    private List<Player> players;
    /// <summary>
    /// Enemies created at runtime by DelayedEnemySpawn, kept so they can be destroyed on continue
    /// or reload.
    /// </summary>
    private List<Enemy> spawnedEnemies;
    private Vector2 moveDistance;

    private Camera mainCam;

    private int playerWins;

    private GameObject levelToPlay;
    /// <summary>
    /// Camera position minus player position, captured at load; MoveForward and ContinueLevel use
    /// it to keep the camera at the same horizontal distance from the active player.
    /// </summary>
    private Vector3 camOffset;
    private GameObject collisionObstacle;
    private bool showingAd;
    public bool canControl = true;

    public int backType = 1;    // Level || Skin
    private bool goBack;
    private float fade;
    /// <summary>
    /// Player tapped while the ball was travelling; CheckForQueuedPass passes to it and clears it.
    /// </summary>
    private Player nextPlayer;
    private int levelIndex;
    private List<string> animalSkinNames;

    /// <summary>
    /// The level has to be chosen and instantiated here, because Start searches the scene for its
    /// enemies and players.
    /// </summary>
    private void Awake()
    {
        spawnedEnemies = new List<Enemy>();
        enemies = new List<Enemy>();
        players = new List<Player>();
        animalSkinNames = new List<string>();

        instance = this;

        FillSkinList();

        LevelSelection();
        LoadLevel();

        MonoSingleton<MTUtils>.Instance.StartMiniGame("Football");
        TORVILOR.RenveVanHelper.Track("gameStart", "Football");
    }

    void FillSkinList()
    {
        // Checks AnimalTypes values 1 through 18 in order and keeps the names whose saved value
        // equals 3.
        for (int i = 1; i < 19; i++)
        {
            if (SavedData.GetInt(((AnimalTypes)i).ToString(), 0) == 3)
            {
                animalSkinNames.Add(((AnimalTypes)i).ToString());
            }
        }
    }

    public void SetAnimalSkins()
    {
        int _index = 0;

        // With no unlocked skins the players keep their current look, and the list is never
        // indexed while empty.
        if (animalSkinNames.Count == 0)
            return;

        // Hands out skins round-robin: with skins A and B and five players, they get A, B, A, B,
        // A.
        for (int i = 0; i < players.Count; i++)
        {
            if (_index == animalSkinNames.Count)
                _index = 0;

            players[i].SetSkin(animalSkinNames[_index]);
            _index++;
        }
    }

    void LevelSelection()
    {
        playerWins = SavedData.GetInt("FootballWins", 0);

        print("Wins: " + playerWins);

        // The win count doubles as the level index, so each win moves play to the next level in
        // list order until every level has been beaten.
        if (playerWins < allLevels.Count)
        {
            levelToPlay = allLevels[playerWins];
            levelIndex = playerWins;

            SavedData.SetInt("LastFootballRandomLevel", levelIndex);
        }
        else
        {
            // After that, levels are drawn at random from the last 15; with 40 levels the range is
            // index 25 to 39.
            SelectLevelToPlay(allLevels.Count - 15);
        }
    }

    void SelectLevelToPlay(int _rangeStart)
    {
        print("Selecting from: " + _rangeStart + " to " + allLevels.Count);

        int lastLevel = SavedData.GetInt("LastFootballRandomLevel", 0);
        int rnd = Random.Range(_rangeStart, allLevels.Count);

        // Draws again until the index differs from the one saved last time, so a random level is
        // not repeated twice in a row.
        while (rnd == lastLevel)
        {
            rnd = Random.Range(_rangeStart, allLevels.Count);
        }

        levelToPlay = allLevels[rnd];
        levelIndex = rnd;

        SavedData.SetInt("LastFootballRandomLevel", rnd);
    }

    public void LoadLevel()
    {
        FootballLevel _footballLevel = Instantiate(levelToPlay).GetComponent<FootballLevel>();

        activePlayer = _footballLevel.player;
        lastPlayer = _footballLevel.player;
        // Instantiate names the copy after the prefab and adds the seven-character "(Clone)"
        // suffix, which is cut off here.
        levelText.text = _footballLevel.name.Substring(0, _footballLevel.name.Length - 7);

        mainCam = FootballCamera.instance.cam;
        camOffset = mainCam.transform.position - activePlayer.transform.position;
        // Right after load this equals camOffset, because the camera minus player term cancels the
        // player minus camera term.
        moveDistance = activePlayer.transform.position - mainCam.transform.position + camOffset;

        gameState = FootballGameState.Playing;
        canControl = true;

        print("Current level id: " + levelIndex + " | name: " + levelText.text);
    }

    /// <summary>
    /// Stored so ContinueLevel can resume iTween on this obstacle and then forget it.
    /// </summary>
    public void SetCollisionObstacle(GameObject _obstacle)
    {
        print("Set collision obstacle: " + _obstacle.name);

        obstacleWasHit = true;
        collisionObstacle = _obstacle;
    }

    private void Start()
    {
        MusicController.instance.PlayFootballSoundtrackLayer(0);

        FootballMusicHandler.instance.SetUp(false);

        // Skips the scene search when no level player was assigned.
        if (activePlayer != null)
        {
            FindEnemies();
            FindPlayers();
            SetAnimalSkins();
        }
    }

    void FindEnemies()
    {
        // Needs an object tagged EnemyHolder in the scene; every Enemy beneath it is collected.
        GameObject holder = GameObject.FindGameObjectWithTag("EnemyHolder");
        enemies.Clear();

        foreach (var item in holder.GetComponentsInChildren<Enemy>())
        {
            enemies.Add(item);
        }
    }

    void FindPlayers()
    {
        GameObject holder = GameObject.Find("Players");
        players.Clear();

        foreach (var item in holder.GetComponentsInChildren<Player>())
        {
            players.Add(item);
        }
    }

    private void Update()
    {
        // Android back key
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu))
            goBack = true;

        //Input
        if (canControl)
        {
            // Only the first touch at its Began phase counts, so holding a finger down does not
            // pass the ball repeatedly.
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                    CheckForMainInput(Input.GetTouch(0).position);
            }
        }
        else
        {
            // While the ball is moving, a tap is stored as the next pass instead of being passed
            // at once.
            CheckForAditionalInput();
        }

        CheckForInterstitial();

        // Ball sorting
        // Ball may fly behind other stuff. Set ball sorting order on + 4 compared to the active player sorter.
        if (Ball.instance && !Ball.instance.taken && activePlayer != null && activePlayer.sorter)

            Ball.instance.UpdateSorting(activePlayer.sorter.meshRenderer.sortingOrder + 4);

        //Check for ad finish
        if (showingAd)
        {
            // The ad result arrives as a key string; a success continues the level, a failure only
            // stops polling, and both clear the key so it is handled once.
            if (CalneNor.CalneNor.instance.currentGetFreeKey == "purchase_live_Football")
            {
                CalneNor.CalneNor.instance.currentGetFreeKey = "";
                OnAdFinished(true);
                showingAd = false;
            }
            else if (CalneNor.CalneNor.instance.currentGetFreeKey == "GetFreeFailed")
            {
                CalneNor.CalneNor.instance.currentGetFreeKey = "";
                showingAd = false;
            }
        }
    }

    void CheckForMainInput(Vector3 _pos)
    {
        // RaycastAll returns every collider under the tap, so a pass is made for each other Player
        // hit, and the last one handled becomes the active player.
        Ray ray = mainCam.ScreenPointToRay(_pos);
        RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction, Mathf.Infinity);

        foreach (var item in hits)
        {
            if (item.collider != null)
            {
                Player _player = item.collider.gameObject.GetComponent<Player>();

                if (_player != null && _player != activePlayer)
                {
                    // A last player is the goal, whose Start sets this flag; the shot aims at the
                    // tapped point, while a normal player is passed to through its transform.
                    if (_player.last)
                    {
                        Goal _goal = item.collider.gameObject.GetComponent<Goal>();

                        PassBall(item.point, _goal);
                    }
                    else
                    {
                        PassBall(_player.transform);
                    }

                    MoveForward(_player);
                }
            }
        }
    }

    void CheckForAditionalInput()
    {
        if (gameState == FootballGameState.Playing)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    Ray ray = mainCam.ScreenPointToRay(Input.GetTouch(0).position);
                    RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction, Mathf.Infinity);

                    foreach (var item in hits)
                    {
                        if (item.collider != null)
                        {
                            Player _player = item.collider.gameObject.GetComponent<Player>();

                            if (_player != null && _player != activePlayer)
                            {
                                nextPlayer = _player;
                            }
                        }
                    }
                }
            }
        }
    }

    void CheckForInterstitial()
    {
        // goBack comes from the back key or BackToMenu; the fade runs over several frames, and the
        // scene loads only once it is complete.
        if (goBack)
        {
            if (FadeOut())
            {
                //chartboost
                Common.ShowChartBoostOutGame();
                MonoSingleton<MTUtils>.Instance.EndMiniGame("Football");
                TORVILOR.RenveVanHelper.Track("gameEnd", "Football", MonoSingleton<MTUtils>.Instance.playminigametime, backType);
                SceneManager.LoadScene(1);
            }
        }
    }

    public void CheckForQueuedPass()
    {
        if (nextPlayer)
        {
            PassBall(nextPlayer.transform);
            MoveForward(nextPlayer);
            nextPlayer = null;
        }
    }

    bool FadeOut()
    {
        if (GlobalMessage.IsActive())
            GlobalMessage.Hide();

        // Alpha rises with frame time, so it reaches 1 after about one second, for example after
        // 60 frames of 1/60 s each.
        fade += Time.deltaTime;
        imgFade.color = new Color(0, 0, 0, fade);

        if (fade >= 1)
            return true;

        return false;
    }

    public void EndGame(bool _win)
    {
        FootballCamera.instance.FadeOutCrowdNoise(0.25f);
        FootballMusicHandler.instance.StartFadeOut();

        if (_win)
        {
            winParticles.PlayParticlesWithDelay();
            print("Won football level " + levelIndex);
            SoundController.instance.PlaySound(Sounds.FootballGoal);

            // Saving the higher count makes LevelSelection choose the next level on the next
            // start.
            playerWins = playerWins + 1;
            SavedData.SetInt("FootballWins", playerWins);

            gameState = FootballGameState.Won;
            ShowGameWonPanel();

            SavedData.SetInt("ScrollToFootballTrophy", 1);
        }
        else
        {
            print("Lost football level " + levelIndex);

            // TryShowWatchAdPanel returns true on every path, so a loss first shows a watch-ad
            // popup; the lose popup appears through HideShowAdPanel.
            if (TryShowWatchAdPanel() == false)
                ShowGameOverPanel();

            gameState = FootballGameState.Lost;
        }

        canControl = false;
    }

    /// <summary>
    /// DestroyImmediate removes the old ball and level at once, so the tag and name searches after
    /// LoadLevel cannot find the old objects; Destroy would leave them until the end of the frame.
    /// </summary>
    public void Reload()
    {
        WJUtils.HideAds();
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        Common.ShowChartBoostOutGame();//chartboost

        losePopUp.gameObject.SetActive(false);

        FootballCamera.instance.ReturnToStartPos();
        DestroyImmediate(Ball.instance.gameObject);
        DestroyImmediate(GameObject.FindGameObjectWithTag("GeneratedLevel"));

        FootballMusicHandler.instance.StartFadeIn();

        DestroySpawnedEnemies();

        LoadLevel();
        FindEnemies();
        FindPlayers();
        SetAnimalSkins();

        Ball.instance.ResetSorting();
    }

    public void TryShowRewardedAd()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);

        // On the test channel the ad is skipped and the level continues at once.
        if (Common.CHANNEL_TEST)
        {
            OnAdFinished(true);
            return;
        }


        CalneNor.CalneNor.instance.getFreeType = GetFreeType.Football;

        // showingAd makes Update poll for the video's result key; if no video is ready, a message
        // is shown instead.
        if (Common.IsGetFreeRewardVideoReady())
        {
            showingAd = true;
            WJUtils.PlayGetFreeRewardVideo("purchase_live_Football");
        }
        else
        {
            GlobalMessage.Show();
        }

    }

    bool TryShowWatchAdPanel()
    {
        Common.ShowAds(Common.AdsPosition.Bottom);

        // An AB-test flag picks which of the two continue popups to show; both are hidden together
        // elsewhere.
        if (DeerCSUtils.IsOpenABTest == true && (DeerCSUtils.IsDType == true || DeerCSUtils.IsEType == true))
        {
            watchAdToContinuePopUpPurchase.gameObject.SetActive(true);
        }
        else
        {
            watchAdToContinuePopUp.gameObject.SetActive(true);
        }

        return true;
    }

    private void ShowGameOverPanel()
    {
        print("Showing game over panel");
        losePopUp.gameObject.SetActive(true);
    }

    private void ShowGameWonPanel()
    {
        Common.ShowAds(Common.AdsPosition.Bottom);
        homeButton.SetActive(true);

        trophies.InitInCanvas();
        winPopUp.gameObject.SetActive(true);
    }

    public void HideShowAdPanel()
    {
        print("Hiding show ad panel");
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        watchAdToContinuePopUp.gameObject.SetActive(false);
        watchAdToContinuePopUpPurchase.gameObject.SetActive(false);

        ShowGameOverPanel();
    }

    public void OnAdFinished(bool _complete)
    {
        if (_complete)
        {
            watchAdToContinuePopUp.gameObject.SetActive(false);
            watchAdToContinuePopUpPurchase.gameObject.SetActive(false);

            ContinueLevel();
        }
    }

    public void BackToMenu()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        goBack = true;
    }

    void ContinueLevel()
    {
        WJUtils.HideAds();

        // Only a lost round can be continued; otherwise nothing happens.
        if (gameState == FootballGameState.Lost)
        {
            FootballCamera.instance.FadeInCrowdNoise();
            FootballMusicHandler.instance.StartFadeIn();

            Ball.instance.SetAsFree();
            Ball.instance.trail.enabled = false;
            Ball.instance.transform.parent = null;
            Ball.instance.ResetSorting();

            // If the ball was lost on the way to a normal player, it returns to that player; if a
            // shot at goal failed, play returns to the player who took the shot.
            if (!activePlayer.last)
            {
                Ball.instance.transform.position = activePlayer.transform.position;

                mainCam.transform.position = new Vector3
                    (activePlayer.transform.position.x + camOffset.x, mainCam.transform.position.y, mainCam.transform.position.z);

                // Cleared so continuing from this player does not spawn its enemy again.
                activePlayer.hasEnemy = false;
            }
            else
            {
                activePlayer = lastPlayer;
                Ball.instance.transform.position = lastPlayer.transform.position;

                mainCam.transform.position = new Vector3
                    (lastPlayer.transform.position.x + camOffset.x, mainCam.transform.position.y, mainCam.transform.position.z);
            }

            canControl = true;
            gameState = FootballGameState.Playing;
            Ball.instance.trail.enabled = true;

            foreach (var item in enemies)
            {
                if (item != null)
                {
                    // With the camera at x 10 and a half width of 5, an enemy starting at x 17 or
                    // a vertical one goes back to its start, while a horizontal one starting at x
                    // 12 is destroyed.
                    if (item.GetStartPos().x > FootballCamera.instance.cam.transform.position.x + FootballCamera.instance.GetCamHalfWidth() ||
                        item.GetStartPos().x < FootballCamera.instance.cam.transform.position.x - FootballCamera.instance.GetCamHalfWidth() ||
                         item.type == FootballEnemyType.Vertical)
                    {
                        item.ReturnToStartPos();
                    }
                    else
                    {
                        DestroyImmediate(item.gameObject);
                    }
                }
            }

            if (collisionObstacle != null)
            {
                iTween.Resume(collisionObstacle);
                collisionObstacle = null;
            }

            obstacleWasHit = false;
            DestroySpawnedEnemies();
        }
    }

    void DestroySpawnedEnemies()
    {
        foreach (var item in spawnedEnemies)
        {
            // Destroyed entries compare equal to null in Unity, so later calls skip them.
            if (item != null)
            {
                DestroyImmediate(item.gameObject);
            }
        }
    }

    void PassBall(Transform _target)
    {
        canControl = false;
        Ball.instance.MoveTowards(_target);
    }

    void PassBall(Vector2 _point, Goal _goal)
    {
        // Maps the tap height onto the goal: with the bottom at y 0 and top at y 4, a tap at y 1
        // gives 0.25. Vector3.Lerp clamps values outside 0 to 1, and the two checks below clamp y
        // as well, so a tap at y 5 aims at the top post.
        float distPercent = Remap(_point.y, _goal.minBotPos.position.y, _goal.maxTopPos.position.y, 0, 1);
        Vector3 target = new Vector3(Vector3.Lerp(_goal.minBotPos.position, _goal.maxTopPos.position, distPercent).x, _point.y, activePlayer.transform.position.z);

        if (_point.y > _goal.maxTopPos.position.y)
            target.y = _goal.maxTopPos.position.y;

        if (_point.y < _goal.minBotPos.position.y)
            target.y = _goal.minBotPos.position.y;

        canControl = false;
        Ball.instance.MoveTowards(target);
    }

    IEnumerator DelayedEnemySpawn(Transform _target, float _delay, float _speed)
    {
        yield return new WaitForSeconds(_delay);

        // orthographicSize is half the view height, so the enemy appears 1.5 view heights to the
        // right of the target and half a unit lower.
        Vector3 spawnOffset = new Vector3(Camera.main.orthographicSize * 3f, -0.5f, 0);
        Enemy enemy = Instantiate(enemyPrefab, _target.position + spawnOffset, Quaternion.identity).GetComponent<Enemy>();
        enemy.SetUpHorizontal(_speed);

        spawnedEnemies.Add(enemy);
    }

    /// <summary>
    /// The target's pending enemy and the one on nextPlayerWithEnemy are spawned once, because both
    /// flags are cleared.
    /// </summary>
    public void MoveForward(Player _newPlayer)
    {
        if (_newPlayer.hasEnemy)
        {
            StartCoroutine(DelayedEnemySpawn(_newPlayer.transform, _newPlayer.enemyDelay, _newPlayer.enemySpeed));
            _newPlayer.hasEnemy = false;

            if (_newPlayer.nextPlayerWithEnemy != null)
            {
                StartCoroutine(DelayedEnemySpawn(_newPlayer.nextPlayerWithEnemy.transform, _newPlayer.nextPlayerWithEnemy.enemyDelay, _newPlayer.nextPlayerWithEnemy.enemySpeed));
                _newPlayer.nextPlayerWithEnemy.hasEnemy = false;
            }
        }

        // lastPlayer keeps the passer so ContinueLevel can return to it after a missed shot at
        // goal.
        lastPlayer = activePlayer;
        activePlayer = _newPlayer;

        // With camOffset x 2, the camera at x 2 and the new player at x 8, the move is 8 minus 2
        // plus 2, so the camera ends at x 10, 2 units from the player.
        moveDistance = activePlayer.transform.position - mainCam.transform.position + camOffset;

        // The camera stays still when the target is the goal.
        if (!_newPlayer.last)
        {
            iTween.MoveBy(mainCam.gameObject, iTween.Hash("x", moveDistance.x,
                                                          "speed", cameraSpeed,
                                                          "easetype", cameraEaseType));
        }
    }

    /// <summary>
    /// Linear rescale between ranges: value 2 with from 0 to 4 onto 0 to 1 gives 0.5; a from range
    /// of zero width divides by zero.
    /// </summary>
    public float Remap(float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
