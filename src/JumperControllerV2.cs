/*
 * Runs an endless climbing minigame on a grid. Each left or right input jumps the animal one
 * column sideways and one row up and calls GenerateRow, which refills one slot of a ring buffer of
 * gridHeight rows. Update drives the JumperState machine, and RepositionUpdate shifts every object
 * down by repositionDistance while lowering animalY and gridIndex by gridHeight. Landing on an
 * empty cell or a fake platform fails the run, and reaching the gift row ends it as a win through
 * Failed(false). After a fall, PartialRestart can resume on a path platform; exits fade to black
 * and load another scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CalneNor;
using UnityEngine.Purchasing;
using TORVILOR;

public class JumperControllerV2 : MonoBehaviour {

    /// <summary>
    /// Continue offer shown after a fall; ShowWatchAddPopUp picks this one or watchAdPopUpPurchase
    /// depending on the DeerCSUtils flags.
    /// </summary>
    public PopupController watchAdPopUp;
    public PopupController watchAdPopUpPurchase;
    public PopupController winPopUp;
    public PopupController losePopUp;
    public ParticleController winParticles;

    /// <summary>
    /// Set in Awake so platforms can reach the running controller, for example JumperPlatformV2
    /// calling AddCoin.
    /// </summary>
    public static JumperControllerV2 instance;
    /// <summary>
    /// Highest animal y plus jumperCamOffset reached so far. The camera follows it, and
    /// RepositionUpdate shifts the world once it reaches repositionDistance.
    /// </summary>
    public float jumperY;

    /// <summary>
    /// Alpha of the black overlay imgFade. It starts at 1, drops by 2 per second in GAMEPLAY and
    /// rises by 1 per second in FadeOut.
    /// </summary>
    float fade = 1f;

    /// <summary>
    /// Added to fallVelocity each second while a fallen animal drops in the FAILED state.
    /// </summary>
    float gravity = -8f;

    public GameObject btnLeft;
    public GameObject btnRight;

    public EventSystem uiEventSystem;
    public GraphicRaycaster uiRaycaster;

    public float jumperCamOffset = 4f;

    /// <summary>
    /// Scale from world units to the metres shown on checkpoint labels; with 10, the marker at y 50
    /// reads 500m.
    /// </summary>
    public float metric = 10f;

    public GameObject uiProgress;
    public RectTransform rectProgress;
    public RectTransform rectAnimal;
    public RectTransform rectGiftBox;

    public Transform animal;
    public Camera gameCamera;

    /// <summary>
    /// Column of the animal, 0 to gridWidth - 1; GridX turns it into a world x.
    /// </summary>
    public int animalX = 3;

    public GameObject canvas;

    public GameObject prefabGiftBox;
    public GameObject prefabCoin;
    public GameObject prefabFXCoin;
    public GameObject prefabFXCoins;
    public GameObject prefabFXGiftBox;
    public GameObject prefabFlyingBall;
    public GameObject prefabCheckpoint;
    /// <summary>
    /// Indexed by platform type. Type 0 is used on checkpoint rows and by default on the path, and
    /// type 3 never carries a coin.
    /// </summary>
    public GameObject[] prefabsPlatform;
    public GameObject[] obstaclePrefabs;

    /// <summary>
    /// Two recycled distance markers, created in Start and lifted by twice repositionDistance
    /// whenever one drops below y 0.
    /// </summary>
    public Transform[] checkpoints;

    /// <summary>
    /// Columns per row. GridX centres column 3, so the default 7 columns span x from -9 to 9 with
    /// platformWidth 3.
    /// </summary>
    public int gridWidth = 7;
    /// <summary>
    /// Number of row slots in gridPlatforms. Rows reuse slots modulo this, so only the latest
    /// gridHeight rows exist at once.
    /// </summary>
    public int gridHeight = 5;

    public float platformDistance = 10f;
    public float platformWidth = 3f;
    public float platformSpacing = 6f;
    public float jumpSpeed = 2f;
    public float leftObstacleSpawn;
    public float rightObstacleSpawn;

    /// <summary>
    /// Column of the guaranteed path in the next generated row; GenerateRow moves it one column
    /// left or right after each row.
    /// </summary>
    public int pathX = 3;

    Vector3 vel;
    public Transform canvasTransform;
    public GameObject prefabPopupComplete;

    public float smoothTime;
    public float jumperSmoothTime = 0.25f;
    public float firstOffset = 1f;

    public Slider sliderProgress;
    public Slider sliderCoins;
    public Transform transformSky;
    public Material matSky;
    public float skyGradientMultiplier = 0.0001f;
    public float skyHeightMultiplier = 2f;
    public Gradient skyGradient;
    public GameObject textStartGame;
    public Image imgFade;
    public Text textScore;

    public float realJumperY;

    /// <summary>
    /// Delay in seconds between entering FAILED and showing the end popup.
    /// </summary>
    float gameOverTime = 1f;
    /// <summary>
    /// True when the run ended by falling rather than by taking the gift; ShowGameOverUI uses it to
    /// choose the continue offer or the win popup.
    /// </summary>
    bool fell;

    public bool goBack;
    public bool retry;

    /// <summary>
    /// Base chance of a coin on a platform; Start scales it down by level.
    /// </summary>
    float coinChance = 0.25f;

    [Range(0f, 1f)]
    public float obstacleSpawnChance = 0.1f;

    public GameObject backButton;

    int backType = 1;   // back, 1: fail, 2: win

    public CoinsBar coinsBar;

    /// <summary>
    /// Row positions stay matched to shifted objects only when this equals gridHeight *
    /// platformSpacing, because each shift also lowers animalY and gridIndex by gridHeight.
    /// </summary>
    public float repositionDistance;

    public AudioClip clipCoin;
    public AudioClip clipGift;
    public AudioClip[] clipJump;

    public bool started;

    /// <summary>
    /// Score (rows minus 7) past which GenerateRow switches to the harder platform mix.
    /// </summary>
    public int difficultyIncreaseThreshold = 100;

    float fallVelocity;

    public bool checkpointReached;
    public int jumperLevel;
    /// <summary>
    /// Row-count targets per level. The entry for jumperLevel becomes checkpointIndex, and the last
    /// entry is the full length of the progress bar.
    /// </summary>
    public int[] levelDistances;
    /// <summary>
    /// Objects outside gridPlatforms, such as obstacles, that each world shift also moves down.
    /// </summary>
    public List<Transform> transformsToReposition;
    /// <summary>
    /// Number of world shifts so far; chunkIndex * repositionDistance restores absolute height for
    /// the sky colours and the marker labels.
    /// </summary>
    public int chunkIndex;
    public bool giftCollected;
    public JumperPlatformV2 currentPlatform;
    public int animalY;
    /// <summary>
    /// Ring buffer of rows indexed [slot][column], where slot = row index mod gridHeight; null
    /// means no platform in that cell.
    /// </summary>
    public Transform[][] gridPlatforms;
    /// <summary>
    /// Row index for the next GenerateRow in shifted coordinates. It is lowered by gridHeight on
    /// each shift, which keeps its slot the same.
    /// </summary>
    public int gridIndex;
    /// <summary>
    /// Rows generated in total and never shifted; the displayed score is this minus 7.
    /// </summary>
    public int gridTotalIndex;
    /// <summary>
    /// Progress of the current jump from 0 to 1, advanced by jumpSpeed per second.
    /// </summary>
    float jumpTime;
    /// <summary>
    /// Row count at which the gift row is placed and after which no platforms are made; 0 disables
    /// both.
    /// </summary>
    int checkpointIndex;
    /// <summary>
    /// Highest platform type allowed this session, read once in Start from saved data.
    /// </summary>
    int introducedPlatforms;
    public Spine.Unity.SkeletonAnimation skelAnim;
    public JumperState jumperState;
    /// <summary>
    /// Obstacles kept for cleanup; entries turn null once destroyed and are pruned later.
    /// </summary>
    List<JumperObstacle> spawnedObstacles;

    /// <summary>
    /// Runs before Start. It sets the singleton and an opaque overlay, so the scene fades in from
    /// black.
    /// </summary>
    void Awake () {
        showingAd = false;
        instance = this;

        spawnedObstacles = new List<JumperObstacle>();
        imgFade.color = new Color(0f, 0f, 0f, fade);

        MonoSingleton<MTUtils>.Instance.StartMiniGame("JumpGame");
        RenveVanHelper.Track("gameStart", "JumpGame");

        if (SavedData.GetInt("FirstIntoJumpGame", 0) == 0) {
            SavedData.SetInt("FirstIntoJumpGame", 1);
        }
    }

    public void AddCoin() {
        coinsBar.AddCoins(1, animal.position);
    }

    /// <summary>
    /// Requests a reload of this game. EXIT fades out and then loads scene 2 because retry is set.
    /// Calls made while already exiting are ignored, so the sound and flags are not repeated.
    /// </summary>
    public void Restart () {
        if (jumperState == JumperState.EXIT) {
            return;
        }

        retry = true;
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        jumperState = JumperState.EXIT;
    }

    /// <summary>
    /// Same as Restart, but leaves retry unset, so EXIT loads scene 1.
    /// </summary>
    public void Back () {
        if (jumperState == JumperState.EXIT) {
            return;
        }

        goBack = true;
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        jumperState = JumperState.EXIT;
    }

    /// <summary>
    /// Raises the overlay alpha by the elapsed time each frame and reports true once it is fully
    /// black; from alpha 0 this takes about one second.
    /// </summary>
    bool FadeOut () {
        if (GlobalMessage.IsActive()) GlobalMessage.Hide();
        fade += Time.deltaTime;
        imgFade.color = new Color(0f, 0f, 0f, fade);
        if (fade >= 1f) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Column to world x, centred on column 3. With platformWidth 3, column 0 gives -9 and column 5
    /// gives 6.
    /// </summary>
    private float GridX(int x) {
        return (x - 3) * platformWidth;
    }

    /// <summary>
    /// Destroys every tracked obstacle lying below the given platform and drops it from
    /// transformsToReposition. Destroy takes effect at the end of the frame, so the second pass
    /// prunes entries destroyed on earlier calls; entries from this call stay until a later one.
    /// </summary>
    void CheckForObstacleDestroy (Transform _platformPos) {
        for (int i = 0; i < spawnedObstacles.Count; i++) {
            if (spawnedObstacles[i] && spawnedObstacles[i].transform.position.y < _platformPos.position.y) {
                transformsToReposition.Remove(spawnedObstacles[i].transform);
                Destroy(spawnedObstacles[i].gameObject);
            }
        }

        for (int i = 0; i < spawnedObstacles.Count; i++) {
            if (spawnedObstacles[i] == null) {
                spawnedObstacles.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Fills the ring slot for gridIndex with the next row. It removes the old platforms there and
    /// places new ones only where the row below has a diagonal neighbour, always including pathX.
    /// Then it moves pathX, advances the counters, unlocks platform types and may spawn an
    /// obstacle.
    /// </summary>
    void GenerateRow() {
        // Wraps gridIndex into 0..gridHeight-1; for example, gridIndex -2 with gridHeight 5 gives
        // slot 3.
        int y = gridIndex;
        if (y < 0) {
            y += gridHeight;
        }
        y = y % gridHeight;
        // Slot of the row below; for slot 0 it wraps to gridHeight - 1.
        int y2 = y - 1;
        if (y2 < 0) {
            y2 += gridHeight;
        }

        // For the first 50 rows the outer columns stay empty, so with width 7 only columns 1 to 5
        // get platforms.
        int margin = gridTotalIndex >= 50 ? 0 : 1;

        for (int i = margin; i < gridWidth - margin; i++) {
            // If there's a platform, destroy it
            if (gridTotalIndex >= gridHeight && gridPlatforms[y][i] != null) {
                // Check for obstacle
                // If there's another at y + 1, check for obstacles below it
                if (y < gridPlatforms.Length - 1) {
                    // Finds the first platform in the next slot and clears the obstacles below it.
                    // A slot at gridPlatforms.Length - 1 has no next slot, so it makes no check.
                    for (int j = 0; j < gridWidth; j++) {
                        if (gridPlatforms[y + 1][j] != null) {
                            CheckForObstacleDestroy(gridPlatforms[y + 1][j].gameObject.transform);
                            break;
                        }
                    }
                }

                Destroy(gridPlatforms[y][i].gameObject);
            }

            // Initially we say no platform will appear
            gridPlatforms[y][i] = null;

            // We also stop generating platforms if our checkpoint distance is reached
            if (checkpointIndex > 0 && gridTotalIndex > checkpointIndex) {
                break;
            }

            // A cell gets a chance only if the row below has a platform one column to the left or
            // right, since every jump moves exactly one column sideways. The row made at
            // gridTotalIndex 1 is seeded at columns 2 and 4 instead.
            if ((i < gridWidth  - 1  && gridPlatforms[y2][i + 1] != null) || 
                (i > 0  && gridPlatforms[y2][i - 1] != null) ||
                (i == 2 || i == 4) && gridTotalIndex == 1) {
                // On the checkpoint row only the path cell gets a platform, of type 0, carrying
                // the gift.
                bool checkpointInRow = checkpointIndex > 0 && gridTotalIndex == checkpointIndex;

                int platformType = 0;
                // Enough distance for advanced platforms
                if (gridTotalIndex - 7 > difficultyIncreaseThreshold) {
                    // Past the threshold, the path cell draws type 1 to Length - 2 one time in
                    // three and type 0 otherwise, while side cells draw 1 to Length - 1. With 4
                    // prefabs, that is 1 to 2 on the path and 1 to 3 off it.
                    platformType = checkpointInRow ? 0 : (i == pathX) ? Random.Range(0, 3) == 0 ? Random.Range(1, prefabsPlatform.Length - 1) : 0 : Random.Range(1, prefabsPlatform.Length);
                }
                // Not enough distance for advanced platforms
                else {
                    // Before the threshold, the path cell draws 0 to Length - 2 one time in four,
                    // so it lands on type 0 even more often.
                    platformType = checkpointInRow ? 0 : (i == pathX) ? Random.Range(0, 4) == 0 ? Random.Range(0, prefabsPlatform.Length - 1) : 0 : Random.Range(1, prefabsPlatform.Length);
                }
                // If we have a checkpoint, spawn it and don't spawn anything else in the row
                platformType = Mathf.Min(introducedPlatforms, platformType);
                if (!checkpointInRow || i == pathX) {
                    // Spawn platform and decide if we spawn the gift, normal coin, or none
                    if (i == pathX || Random.Range(0, 4) != 0) {
                        gridPlatforms[y][i] = Instantiate(prefabsPlatform[platformType], new Vector3(GridX(i), gridIndex * platformSpacing, 0), Quaternion.identity).transform;
                        JumperPlatformV2 jp = gridPlatforms[y][i].GetComponent<JumperPlatformV2>();
                        if (i == pathX) {
                            // PartialRestart only resumes on platforms marked this way.
                            jp.isCorrectPath = true;
                        }

                        if (checkpointInRow && i == pathX) {
                            jp.gift = Instantiate(prefabGiftBox, new Vector3(GridX(i), gridIndex * platformSpacing + 0.5f, 0.01f), Quaternion.identity);
                        }
                        else if (platformType != 3 && Random.value < this.coinChance) {
                            jp.coin = Instantiate(prefabCoin, new Vector3(GridX(i), gridIndex * platformSpacing + 0.5f, 0.01f), Quaternion.identity);
                        }
                    }
                }
            }
        }

        #region Path
        // Random walk of the path: one step left or right inside the margins, forced inward at an
        // edge. With margin 1 and width 7, pathX 5 steps to 4 and pathX 1 steps to 2.
        if (pathX > margin && pathX < gridWidth - 1  - margin) {
            pathX += Random.Range(0, 2) == 0 ? 1 : -1;
        }
        else {
            if (pathX == margin) {
                pathX++;
            }
            else {
                pathX--;
            }
        }
        #endregion

        // gridIndex places objects in shifted coordinates, while gridTotalIndex is the real count
        // used for the score and checkpoints.
        gridIndex++;
        gridTotalIndex++;

        // Saves the next platform type when the score reaches 20, 40 or 60. introducedPlatforms is
        // only read in Start, so the new type appears from the next session.
        if (introducedPlatforms == 0) {
            if (gridTotalIndex - 7 == 20) {
                SavedData.SetInt("JumperPlatforms", introducedPlatforms + 1);
            }
        }
        else if (introducedPlatforms == 1) {
            if (gridTotalIndex - 7 == 40) {
                SavedData.SetInt("JumperPlatforms", introducedPlatforms + 1);
            }
        }
        else if (introducedPlatforms == 2) {
            if (gridTotalIndex - 7 == 60) {
                SavedData.SetInt("JumperPlatforms", introducedPlatforms + 1);
            }
        }
        
        #region Obstacle
        // Obstacles appear only from level 9 onward and only while the row count is below the
        // level's distance. When jumperLevel equals levelDistances.Length, the last entry is used.
        if (jumperLevel >= 9) {
            // we generate obstacles only before the end
            int distanceIndex = jumperLevel == levelDistances.Length ? jumperLevel - 1 : jumperLevel;
            if (levelDistances[distanceIndex] - gridTotalIndex > 0) {
                // With obstacleSpawnChance 0.1, rolls above 0.95 spawn on the left and rolls from
                // 0.9 to 0.95 spawn on the right, 10% in all.
                float obstacleRoll = Random.Range(0f, 1f);
                float chanceComplement = 1f - obstacleSpawnChance;
                if (obstacleRoll > chanceComplement) {
                    JumperObstacle spawnedObstacle;
                    if (obstacleRoll > chanceComplement + (1f - chanceComplement) / 2f) {
                        // Placed half a row spacing above the row just made, because gridIndex has
                        // already been advanced.
                        spawnedObstacle = Instantiate(GetObstaclePrefab(), new Vector3(leftObstacleSpawn, gridIndex * platformSpacing - platformSpacing / 2f, 0), Quaternion.identity).GetComponent<JumperObstacle>();

                        // Speed depends on where the animal is. Far from the spawn side makes it
                        // Fast, close makes it Slow, and in between the prefab's value stays.
                        if (animal.position.x > 5f) {
                            spawnedObstacle.moveSpeed = JumperMoveSpeeds.Fast;
                        }
                        if (animal.position.x < -5f) {
                            spawnedObstacle.moveSpeed = JumperMoveSpeeds.Slow;
                        }
                    }
                    else {
                        spawnedObstacle = Instantiate(GetObstaclePrefab(), new Vector3(rightObstacleSpawn, gridIndex * platformSpacing - platformSpacing / 2f, 0), Quaternion.identity).GetComponent<JumperObstacle>();
                        if (animal.position.x < -5f) {
                            spawnedObstacle.moveSpeed = JumperMoveSpeeds.Fast;
                        }
                        if (animal.position.x > 5f) {
                            spawnedObstacle.moveSpeed = JumperMoveSpeeds.Slow;
                        }
                    }

                    // Tracked for world shifts and for cleanup in CheckForObstacleDestroy and
                    // ResetToPlatform.
                    transformsToReposition.Add(spawnedObstacle.transform);
                    spawnedObstacles.Add(spawnedObstacle);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Picks a harder obstacle prefab as the score grows: the first below 90, the second below 170,
    /// then the third.
    /// </summary>
    private GameObject GetObstaclePrefab() {
        if (gridTotalIndex-7 < 90) {
            return obstaclePrefabs[0];
        }
        else if (gridTotalIndex-7 < 170) {
            return obstaclePrefabs[1];
        }

        return obstaclePrefabs[2];
    }

    /// <summary>
    /// Sets up the session from saved data after Awake: the two distance markers, the coin total,
    /// the level target and the grid. Then it generates the first rows.
    /// </summary>
    void Start() {
        BannerLogic.ShowBanner(Common.AdsPosition.Top);

        jumperState = JumperState.GAMEPLAY;
        MusicController.instance.PlayJumperSoundtrack();

        checkpoints = new Transform[2];
        // Markers sit hidden at the left edge of the camera view, at heights 50 and 100.
        checkpoints[0] = Instantiate(prefabCheckpoint, new Vector3(-gameCamera.orthographicSize * gameCamera.aspect, 50f, 5f), Quaternion.identity).transform;
        checkpoints[1] = Instantiate(prefabCheckpoint, new Vector3(-gameCamera.orthographicSize * gameCamera.aspect, 100f, 5f), Quaternion.identity).transform;
        checkpoints[0].gameObject.SetActive(false);
        checkpoints[1].gameObject.SetActive(false);

        checkpoints[0].GetChild(0).GetComponent<TextMesh>().text = "500m";
        checkpoints[1].GetChild(0).GetComponent<TextMesh>().text = "1000m";
        
        coinsBar.value = SavedData.GetInt("Coins", 0);
        coinsBar.text.text = coinsBar.value.ToString();

        jumperLevel = SavedData.GetInt("MinigameLevel", 0);

        introducedPlatforms = SavedData.GetInt("JumperPlatforms", 0);

        // Levels below World.toyCount - 2 have a gift target. The gift marker sits at that
        // target's fraction of the bar, so 100 of 400 on an 800-high bar gives 200.
        if (jumperLevel < World.toyCount - 2) {
            checkpointIndex = levelDistances[jumperLevel];
            
            // Update target position
            rectGiftBox.anchoredPosition = new Vector2(0f, (float)checkpointIndex / levelDistances[levelDistances.Length - 1] * rectProgress.sizeDelta.y);
        }
        else {
            // No target for this level: checkpointIndex stays 0, so GenerateRow places no gift row
            // and never stops making platforms.
            uiProgress.SetActive(false);
            rectGiftBox.gameObject.SetActive(false);
        }

        // Populate grid with empty positions
        gridPlatforms = new Transform[gridHeight][];
        for (int i = 0; i < gridHeight; i++) {
            gridPlatforms[i] = new Transform[gridWidth];
        }

        // Multiplies the coin chance by 0.7 at level 0, falling to 0.2 at the last level. With 11
        // distances at level 5, this gives 0.25 × 0.45 = 0.1125.
        coinChance *= 0.7f - (jumperLevel / (levelDistances.Length - 1f) * 0.5f);
        print("Level: " + jumperLevel + " Random coin chance: " + coinChance);

        // Starting from 0, this makes the first generated row index 1, the row seeded at columns 2
        // and 4.
        gridTotalIndex++;
        gridIndex++;

        // Moves the path off the start column before the first row, so pathX 3 becomes 2 or 4,
        // matching the seeded columns.
        pathX += Random.Range(0, 2) == 0 ? 1 : -1;
        // Generates gridHeight - 4 rows up front; each later jump generates one more.
        for (int i = 0; i < gridHeight - 4; i++ ) {
            GenerateRow();
        }

        isGameOverComplete = false;
        gameOverTimer = 0f;
    }

    /// <summary>
    /// Sizes the sky quad to the camera view each frame and colours it from skyGradient by absolute
    /// height. Adding chunkIndex * repositionDistance undoes the world shifts, and the two samples
    /// sit half a view height (times skyHeightMultiplier) either side of the camera.
    /// </summary>
    private void LateUpdate() {
        float height = 2f * gameCamera.orthographicSize;
		float width = height * gameCamera.aspect;
		transformSky.localScale = new Vector3(width, height, 1);
        matSky.SetColor("_TopColor", skyGradient.Evaluate((gameCamera.transform.position.y + (chunkIndex * repositionDistance) - (height / 2f * skyHeightMultiplier)) * skyGradientMultiplier));
        matSky.SetColor("_BottomColor", skyGradient.Evaluate((gameCamera.transform.position.y + (chunkIndex * repositionDistance) + (height / 2f * skyHeightMultiplier)) * skyGradientMultiplier));
    }

    /// <summary>
    /// Shifts the whole play area down by repositionDistance once jumperY reaches it. Lowering
    /// animalY and gridIndex by gridHeight leaves their ring slots unchanged. jumpStart and jumpEnd
    /// move too, so a jump in flight carries on smoothly.
    /// </summary>
    void RepositionUpdate () {
        if (jumperY >= repositionDistance) {
            jumperY -= repositionDistance;
            gameCamera.transform.position += Vector3.down * repositionDistance;
            animal.position += Vector3.down * repositionDistance;
            jumpStart += Vector3.down * repositionDistance;
            jumpEnd += Vector3.down * repositionDistance;

            // Reposition our platforms
            for (int i = 0; i < gridHeight; i++) {
                for (int j = 0; j < gridWidth; j++) {
                    if (gridPlatforms[i][j] != null) {
                        gridPlatforms[i][j].position += Vector3.down * repositionDistance;
                    }
                }
            }

            animalY -= gridHeight;
            gridIndex -= gridHeight;

            // Reposition our gifts
            int count = transformsToReposition.Count;
            // Entries whose objects were destroyed compare equal to null and are skipped.
            for (int i = 0; i < count; i++) {
                if (transformsToReposition[i] != null) {
                    transformsToReposition[i].position += Vector3.down * repositionDistance;   
                }
            }

            // The markers move too; Update lifts them again once they pass below y 0.
            checkpoints[0].position += Vector3.down * repositionDistance;
            checkpoints[1].position += Vector3.down * repositionDistance;
            chunkIndex++;
        }
    }

    /// <summary>
    /// Ends active play: it disables input and the back button and enters FAILED, where Update
    /// shows the end popup after gameOverTime. _isFalling false is the win path from TakeGift, so
    /// no fall happens. Repeated calls are ignored.
    /// </summary>
    public void Failed(bool _isFalling = true)
    {
        if(jumperState == JumperState.FAILED) return;
        SetJumpButtonStatus(false);
        backButton.SetActive(false);

        if (_isFalling) {
            fell = true;
            skelAnim.AnimationState.SetAnimation(0, "InTheAir", true);
            SoundController.instance.PlaySound(Sounds.JumperFallDown);
        }

        jumperState = JumperState.FAILED;
    }

    /// <summary>
    /// Ends the level as if the gift had been taken, unless the level is past the last distance.
    /// </summary>
    public void DebugEndLevel () {
        if (jumperLevel > levelDistances.Length - 1) {
            return;
        }

        TakeGift();
    }

    /// <summary>
    /// Records the gift, hides the progress marker and ends the run through Failed(false).
    /// ShowGameOverUI later treats that as a win because fell stays false.
    /// </summary>
    public void TakeGift () {
        AddGift();

        rectGiftBox.gameObject.SetActive(false);
        SoundController.instance.PlaySound(Sounds.BoxOpen);
        Instantiate(prefabFXGiftBox, animal.transform.position, Quaternion.identity);
        Failed(false);
    }

    void SetJumpButtonStatus (bool _status) {
        btnLeft.SetActive(_status);
        btnRight.SetActive(_status);
    }

    public int coinsCollected;

    /// <summary>
    /// Appends a gift entry to the saved GiftList JSON and advances the saved MinigameLevel. When
    /// no list is saved, nothing is stored and giftCollected stays false. jumperLevel in memory
    /// does not change, so the new level applies at the next Start.
    /// </summary>
    void AddGift () {
        string giftListJson = SavedData.GetJSON("GiftList", null);
        if (giftListJson != null) {
            GiftList giftList = JsonUtility.FromJson<GiftList>(giftListJson);
            GiftData gift = new GiftData(0f, 0f, 1, 0, SavedData.GetString("ToyGiftName", ""));
            giftList.list.Add(gift);
            SavedData.SetJSON("GiftList", JsonUtility.ToJson(giftList));
            SavedData.SetInt("MinigameLevel", SavedData.GetInt("MinigameLevel", 0) + 1);

            giftCollected = true;
        }
    }

    /// <summary>
    /// Opens one of the two continue popups depending on the DeerCSUtils flags, and returns true.
    /// </summary>
    public bool ShowWatchAddPopUp()
    {
        if (DeerCSUtils.IsOpenABTest && (DeerCSUtils.IsDType || DeerCSUtils.IsEType))
        {
            this.watchAdPopUpPurchase.gameObject.SetActive(true);
        }
        else
        {
            this.watchAdPopUp.gameObject.SetActive(true);
        }

        return true;
    }


    /// <summary>
    /// The player declined to continue: both popups close and the lose popup opens.
    /// </summary>
    public void UserHideWatchAddPopUp()
    {
        SoundController.instance.PlaySound(Sounds.ButtonClick);
        HideWatchAddPopUp();
        GameLost();
    }

    public void HideWatchAddPopUp()
    {
        watchAdPopUp.gameObject.SetActive(false);
        watchAdPopUpPurchase.gameObject.SetActive(false);
    }

    /// <summary>
    /// Tries to continue after a fall. With Common.CHANNEL_TEST set it resumes at once. Otherwise
    /// it calls WJUtils.PlayGetFreeRewardVideo with key purchase_live_Jumper and waits in
    /// WATCH_AD_TO_CONTINUE. If the ready check fails, a message is shown and the state stays
    /// unchanged.
    /// </summary>
    public void ShowAd()
    {
        if (Common.CHANNEL_TEST)
        {
            PartialRestart();
            return;
        }

        CalneNor.CalneNor.instance.getFreeType = CalneNor.GetFreeType.Jump;

        if (Common.IsGetFreeRewardVideoReady())
        {
            WJUtils.PlayGetFreeRewardVideo("purchase_live_Jumper", true);
            jumperState = JumperState.WATCH_AD_TO_CONTINUE;
        }
        else
        {
            GlobalMessage.Show(null);
        }
    }

    /// <summary>
    /// Resumes a failed run. It puts the animal at its last jump target and searches row slot
    /// animalY for an active correct-path platform that is not fake, broken or collapsing. If that
    /// row has none, it moves animalY up one row, shifts the world when animalY reaches gridHeight,
    /// generates a row and tries again recursively.
    /// </summary>
    public void PartialRestart()
    {
        BannerLogic.ShowBanner(Common.AdsPosition.Top);
        HideWatchAddPopUp();
        animal.position = jumpEnd;
        JumperPlatformV2 jp = null;
        // Counts every column, including empty ones, so it ends as the found platform's column
        // index.
        int jpIndex = 0;

        int ay = animalY;
        // One addition is enough while animalY stays at or above -gridHeight.
        if (ay < 0) {
            ay += gridHeight;
        }
        print("gridPlatforms.length " + gridPlatforms.Length + " ay " + ay + " animalY " + animalY);
        foreach (Transform platform in gridPlatforms[ay]) {
            if (platform != null) {
                jp = platform.GetComponent<JumperPlatformV2>();

                if (!jp.isFake && !jp.isBroken && !jp.isCollapsing && jp.isActiveAndEnabled && jp.isCorrectPath) {
                    ResetToPlatform(jp, jpIndex);
                    return;
                }
                else {
                    jp = null;
                }
            }

            jpIndex++;
        }

        // No correct platform on top of us, spawn another row
        if (jp == null) {
            animalY++;

            // The same shift as RepositionUpdate, forced here because animalY has run past the
            // ring; afterwards animalY is 0.
            if (animalY == gridHeight) {
                jumperY -= repositionDistance;
                gameCamera.transform.position += Vector3.down * repositionDistance;
                animal.position += Vector3.down * repositionDistance;
                jumpStart += Vector3.down * repositionDistance;
                jumpEnd += Vector3.down * repositionDistance;

                // Reposition our platforms
                for (int i = 0; i < gridHeight; i++) {
                    for (int j = 0; j < gridWidth; j++) {
                        if (gridPlatforms[i][j] != null) {
                            gridPlatforms[i][j].position += Vector3.down * repositionDistance;
                        }
                    }
                }

                animalY -= gridHeight;
                gridIndex -= gridHeight;

                // Reposition our gifts
                int count = transformsToReposition.Count;
                for (int i = 0; i < count; i++) {
                    if (transformsToReposition[i] != null) {
                        transformsToReposition[i].position += Vector3.down * repositionDistance;   
                    }
                }

                checkpoints[0].position += Vector3.down * repositionDistance;
                checkpoints[1].position += Vector3.down * repositionDistance;
                chunkIndex++;
            }

            GenerateRow();
            PartialRestart();
        }
    }

    /// <summary>
    /// Removes all obstacles, restores gameplay state and input, and starts a jump from the
    /// animal's position onto the chosen platform, so Update's landing code makes it current.
    /// DestroyImmediate makes destroyed objects read as null at once, and i steps back after each
    /// removal so no entry is skipped.
    /// </summary>
    private void ResetToPlatform (JumperPlatformV2 _jp, int _jpIndex) {
        if (spawnedObstacles.Count > 0) {
            for (int i = 0; i < spawnedObstacles.Count; i++) {
                if (spawnedObstacles[i] != null) {
                    transformsToReposition.Remove(spawnedObstacles[i].transform);
                    DestroyImmediate(spawnedObstacles[i].gameObject);
                    spawnedObstacles.RemoveAt(i);
                    i--;
                }
            }
        }

        currentPlatform = _jp;
        jumpTime = 0f;
        falling = false;

        fell = false;
        backButton.SetActive(true);

        isGameOverComplete = false;
        gameOverTimer = 0f;
        jumperState = JumperState.GAMEPLAY;
        SetJumpButtonStatus(true);

        // The found column becomes the animal's column; animalY already points at that row.
        animalX = _jpIndex;
        print("_jpIndex " + _jpIndex + " actual index " + pathX);
        jumping = true;

        jumpStart = animal.position;
        jumpEnd = new Vector3(GridX(animalX), animalY * platformSpacing, 0f);

        skelAnim.AnimationState.SetAnimation(0, "InTheAir", true);
        // Drops any input queued before the failure.
        queuedInput = 0;
    }

    /// <summary>
    /// Direction pressed during the second half of a jump: 1 right, -1 left, 0 none. It is used on
    /// the first frame after landing.
    /// </summary>
    int queuedInput;

    private float gameOverTimer = 0f;
    /// <summary>
    /// Lets ShowGameOverUI run once per FAILED period; reset by Start and ResetToPlatform.
    /// </summary>
    private bool isGameOverComplete = false;

    private bool showingAd;

    #region generation
    /// <summary>
    /// Shifts the world if needed, then runs the current state. Afterwards, Escape or Menu requests
    /// an exit from any state except EXIT.
    /// </summary>
    void Update() {
        RepositionUpdate();

        switch (jumperState) {
            case JumperState.GAMEPLAY: {
                // Moves the progress marker toward score divided by the last distance, times the
                // bar height, capped at the top, at 100 units per second. A score of 100 of 400 on
                // an 800-high bar aims at 200.
                rectAnimal.anchoredPosition = new Vector2(0f, Mathf.MoveTowards(rectAnimal.anchoredPosition.y, Mathf.Min(rectProgress.sizeDelta.y, (float)(gridTotalIndex - 7) / levelDistances[levelDistances.Length - 1] * rectProgress.sizeDelta.y), Time.deltaTime * 100f));

                // A marker below y 0 moves up two shifts and is relabelled from the shift count.
                // With chunkIndex 2, repositionDistance 50 and metric 10, it reads 1500m.
                for (int i = 0; i < 2; i++) {
                    if (checkpoints[i].position.y < 0) {
                        checkpoints[i].position += Vector3.up * repositionDistance * 2f;
                        checkpoints[i].GetChild(0).GetComponent<TextMesh>().text = Mathf.RoundToInt((chunkIndex + 1) * repositionDistance * metric) + "m";
                    }
                }

                // The first press only hides the start hint; started does not gate the jump input
                // below.
                if(!this.started && Input.GetMouseButtonDown(0)) {
                    started = true;
                    textStartGame.SetActive(false);
                }

                if (jumping) {
                    // With jumpSpeed 2, a jump lasts half a second.
                    jumpTime += Time.deltaTime * jumpSpeed;

                    Vector3 posBeforeMove = animal.position;
                    animal.position = World.Parabola(jumpStart, jumpEnd, jumpHeight, jumpTime);

                    // The squat animation starts once, on the first frame the animal moves down.
                    if (!falling && (animal.position - posBeforeMove).y < 0f) {
                        skelAnim.AnimationState.SetAnimation(0, "Squat", false);
                        falling = true;
                    }

                    // Landing: snap to jumpEnd and check the cell in the animal's row slot.
                    if (jumpTime >= 1f) {
                        jumping = false;
                        jumpTime = 0f;

                        animal.position = jumpEnd;

                        int ay = animalY;
                        if (ay < 0) {
                            ay += gridHeight;
                        }
                        if (gridPlatforms[ay][animalX] == null) {
                            Failed();
                            // The last frame's vertical speed carries into the fall in the FAILED
                            // state.
                            fallVelocity = (animal.position - posBeforeMove).y / Time.deltaTime;
                        }
                        else {
                            JumperPlatformV2 jp = gridPlatforms[ay][animalX].GetComponent<JumperPlatformV2>();
                            
                            // The gift is handled before the fake check; TakeGift ends the run as
                            // a win.
                            if (jp.gift != null) {
                                Destroy(jp.gift);
                                TakeGift();
                                SoundController.instance.PlaySound(Sounds.AnimalYaaYY);
                                SoundController.instance.PlaySound(clipGift);
                            }
                            if (jp.coin != null) {
                                Destroy(jp.coin);
                                AddCoin();
                                this.coinsCollected++;
                                SoundController.instance.PlaySound(Sounds.CoinPickUp);
                            }

                            // A fake platform is destroyed under the animal and the run fails. The
                            // return skips the rest of this frame, including the exit key check.
                            if (jp.isFake) {
                                Destroy(jp.gameObject);
                                Failed();
                                return;
                            }
                            else {
                                currentPlatform = jp;
                                jp.hasAnimal = true;

                                skelAnim.AnimationState.SetAnimation(0, "Idle", true);

                                falling = false;
                            }
                        }
                    }
                }
                else {
                    // Runs only between jumps, so a direction queued mid-jump fires on the first
                    // frame after landing.
                    if(queuedInput != 0) {
                        if(queuedInput > 0) 
                            GoRight();
                        else
                            GoLeft();
                        
                        queuedInput = 0;
                    }
                }

                // Input
                var goLeft = false;
                var goRight = false;

                // Touch input is ignored once a back request is pending.
                if(!goBack) {
                    var touchCount = Input.touches.Length;
                    for(var i = 0; i < touchCount; i++) {
                        var worldPoint = gameCamera.ScreenToWorldPoint(Input.touches[i].position);
                        var pointerEventData = new PointerEventData(uiEventSystem);
                        pointerEventData.position = Input.touches[i].position;

                        var results = new List<RaycastResult>();
                        uiRaycaster.Raycast(pointerEventData, results);

                        // A touch whose top UI hit is tagged Right or Left presses that button,
                        // drawn larger while held. Only the touch's first frame triggers a jump.
                        if (results.Count > 0) {
                            if (results[0].gameObject.CompareTag("Right")) {
                                goRight = true;
                                if (Input.touches[i].phase == TouchPhase.Began) {
                                    GoRight();
                                }
                                continue;
                            }
                            else if (results[0].gameObject.CompareTag("Left")) {
                                goLeft = true;
                                if (Input.touches[i].phase == TouchPhase.Began) {
                                    GoLeft();
                                }
                                continue;
                            }
                        }

                        // Any other touch jumps toward the side the world point lies on, relative
                        // to the animal's column x.
                        if(worldPoint.x > GridX(animalX)) {
                            if (Input.touches[i].phase == TouchPhase.Began) {
                                GoRight();
                            }
                        }
                        else {
                            if (Input.touches[i].phase == TouchPhase.Began) {
                                GoLeft();
                            }
                        }
                    }
                }
                
                btnLeft.transform.localScale = Vector3.one * (goLeft ? 1.25f : 1f);
                btnRight.transform.localScale = Vector3.one * (goRight ? 1.25f : 1f);

                textScore.text = (gridTotalIndex - 7).ToString();

                // Fades the overlay from black at 2 per second, so from alpha 1 it takes half a
                // second.
                if (fade > 0f) {
                    fade -= Time.deltaTime * 2f;
                }
                imgFade.color = new Color(0f, 0f, 0f, fade);

                // jumperY only grows here, so the camera never follows the animal downward.
                float animalAtY = animal.position.y + jumperCamOffset;
                if (animalAtY > jumperY) {
                    jumperY = animalAtY;
                }
                
                // The camera follows only after the first jump, centred at x 0 and 2 units above
                // jumperY.
                if(jumped) {
                    Vector3 destination = animal.position;
                    destination.x = 0f;
                    destination.z = -6f;
                    destination.y = jumperY + 2f;
                    gameCamera.transform.position = Vector3.SmoothDamp(gameCamera.transform.position, destination, ref vel, smoothTime);    
                }
                
                break;
            }
            case JumperState.FAILED: {
                // Only a fall moves the animal; gravity speeds it up until it reaches y -25.
                if((fell) && animal.position.y > -25) {
                    fallVelocity += gravity * Time.deltaTime;
                    animal.position += Vector3.up * fallVelocity * Time.deltaTime;
                }
                
                gameOverTimer += Time.deltaTime;
                // After gameOverTime seconds, the end popup is shown once.
                if (gameOverTimer > gameOverTime && !isGameOverComplete) {                  
                    fallVelocity = 0f;
                    ShowGameOverUI();
                }
                
                break;
            }
            case JumperState.WATCH_AD_TO_CONTINUE:
            // Polls the key held by CalneNor.CalneNor.instance. The matching key resumes the run;
            // GetFreeFailed is cleared and the state stays as is.
            if (CalneNor.CalneNor.instance.currentGetFreeKey == "purchase_live_Jumper" )
            {
                CalneNor.CalneNor.instance.currentGetFreeKey = "";
                PartialRestart();
            }
            else if (CalneNor.CalneNor.instance.currentGetFreeKey == "GetFreeFailed")
            {
                CalneNor.CalneNor.instance.currentGetFreeKey = "";
            }

            break;

            case JumperState.EXIT: {
                // After the fade to black, scene 2 loads for a retry and scene 1 otherwise.
                // backType goes to RenveVanHelper.Track.
                if(FadeOut()) {
                    WJUtils.HideAds();
                    Common.ShowChartBoostOutGame();

                    MonoSingleton<MTUtils>.Instance.EndMiniGame("JumpGame");

                    RenveVanHelper.Track("gameEnd", "JumpGame", MonoSingleton<MTUtils>.Instance.playminigametime, backType);

                    if (retry) {
                        SceneManager.LoadScene(2);
                    }
                    else {
                        SceneManager.LoadScene(1);
                    }
                }
                break;
            }
        }
        
        // Unlike Back, this plays no click sound.
        if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu) ) {
            if (jumperState == JumperState.EXIT) {
                return;
            }

            goBack = true;
            jumperState = JumperState.EXIT;
        }
    }

    /// <summary>
    /// Builds the popup data. When this run's score beats the stored highscore, it is saved first,
    /// so the returned highscore includes this run.
    /// </summary>
    private RewardData CreateRewardData()
    {
        var rewardData = new RewardData();

        int _score = gridTotalIndex - 7;
        int jumperHighscore = SavedData.GetInt("JumperHighscoreV2", 0);
        if (_score > jumperHighscore) {
            SavedData.SetInt("JumperHighscoreV2", _score);
            jumperHighscore = _score;
        }

        rewardData.score = _score;
        rewardData.highscore = jumperHighscore;
        rewardData.coinsCollected = this.coinsCollected;
        return rewardData;
    }

    /// <summary>
    /// A fall opens the continue popup. Otherwise the run ended through TakeGift, so the win popup
    /// shows, backType becomes 2 for exit tracking and the state moves to WIN.
    /// </summary>
    void ShowGameOverUI() {
        int _score = gridTotalIndex - 7;
        int jumperHighscore = SavedData.GetInt("JumperHighscoreV2", 0);

        if (fell == true)
        {
            if (!ShowWatchAddPopUp())
            {
                GameLost();
            }
        }
        else
        {
            backType = 2;
            SoundController.instance.PlaySound(Sounds.JumperWin);
            winPopUp.gameObject.SetActive(true);
            winParticles.PlayParticlesWithDelay();
            winPopUp.InitPopupData(CreateRewardData());

            jumperState = JumperState.WIN;
            SetJumpButtonStatus(false);
        }

        isGameOverComplete = true;
    }

    /// <summary>
    /// Shows the lose popup with this run's data and enters GAMEOVER.
    /// </summary>
    private void GameLost()
    {
        losePopUp.gameObject.SetActive(true);
        losePopUp.InitPopupData(CreateRewardData());
        jumperState = JumperState.GAMEOVER;
    }
    
    /// <summary>
    /// Peak height passed to World.Parabola for every jump.
    /// </summary>
    public float jumpHeight;
    /// <summary>
    /// Endpoints of the current jump; RepositionUpdate and PartialRestart move them with the world.
    /// </summary>
    Vector3 jumpStart;
    Vector3 jumpEnd;

    public bool jumping;
    public bool falling;

    /// <summary>
    /// Starts a jump one column right and one row up and generates the next row. During a jump, the
    /// press is queued only in the second half. At the right edge nothing happens, but jumped is
    /// still set.
    /// </summary>
    void GoRight() {
        jumped = true;

        if(jumping) {
            if(jumpTime > 0.5f) {
                queuedInput = 1;
            }
            return;
        }

        if(animalX < gridWidth - 1) {
            if (currentPlatform != null) {
                currentPlatform.hasAnimal = false;
            }

            animalY++;
            animalX++;
            jumping = true;
            jumpStart = animal.position;
            jumpEnd = new Vector3(GridX(animalX), animalY * platformSpacing, 0f);
            skelAnim.AnimationState.SetAnimation(0, "InTheAir", true);
            GenerateRow();
            SoundController.instance.PlaySound(clipJump);
        }
    }

    /// <summary>
    /// Set by the first jump attempt; it turns on camera following.
    /// </summary>
    bool jumped;

    /// <summary>
    /// Mirror of GoRight toward column 0, queuing -1 during a jump.
    /// </summary>
    void GoLeft() {
        jumped = true;

        if(jumping) {
            if(jumpTime > 0.5f) {
                queuedInput = -1;
            }
            return;
        }

        if(animalX > 0) {
            if (currentPlatform != null) {
                currentPlatform.hasAnimal = false;
            }

            animalY++;
            animalX--;
            jumping = true;
            jumpStart = animal.position;
            jumpEnd = new Vector3(GridX(animalX), animalY * platformSpacing, 0f);
            skelAnim.AnimationState.SetAnimation(0, "InTheAir", true);
            GenerateRow();
            SoundController.instance.PlaySound(clipJump);
        }
    }

    #endregion
    #region sorting

    #endregion
}
