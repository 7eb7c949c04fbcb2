/*
 * Runs a memory game in which animals jump in a random order and the player repeats that order by
 * tapping buttons under them. Update moves through SequenceState: the sequence plays, then input
 * is taken, then it is checked, and on a win the level goes up and sometimes a new animal drops in
 * before the next round. Update also integrates each animal's jump height, fades the black overlay
 * in and out, and plays random idle animations. The static instance is what SequenceButton and
 * SequenceGameOver read. Awake must run before either of them uses it, and play begins only after
 * the first tap.
 */
using CalneNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Settings for one level. animalCount bounds the indices GenerateSequence draws, jumpCount is the
/// sequence length, and coins is paid on each win at that level.
/// </summary>
[System.Serializable]
public class SequenceLevel
{
    public int animalCount;
    public int jumpCount;
    public int coins;
}

public class SequenceController : MonoBehaviour
{
    public static SequenceController instance;
    public Camera gameCamera;
    public Transform transformSky;

    public SequenceLevel[] levels;
    public int levelIndex;

    /// <summary>
    /// lastSequence holds the previous round, so GenerateSequence can avoid the animal the last
    /// round used at each position.
    /// </summary>
    public int[] sequence;
    public int[] lastSequence;

    public Image imgProgress;
    public SequenceState state;
    public CoinsBar coinsBar;

    public Transform[] animals;
    public Spine.Unity.SkeletonAnimation[] animalsSpine;

    /// <summary>
    /// Position in sequence during playback. After playback ends it stays on the last entry, and
    /// AddCoin uses it to start the coin at that animal.
    /// </summary>
    private int sequenceIndex = 0;
    private int[] inputSequence;
    private int inputs = 0;

    public float jumpVelocity = 5.0f;
    /// <summary>
    /// With jumpVelocity 5 and this gravity of -19.62, a jump lasts about 2 × 5 / 19.62 ≈ 0.51 s
    /// and peaks at about 0.64 units.
    /// </summary>
    private float gravity = -9.81f * 2.0f;

    /// <summary>
    /// Heights above the ground (y = 0) and vertical speeds for each animal. Every loop in this
    /// class assumes exactly four animals.
    /// </summary>
    private float[] animalY = new float[4];
    private float[] velocity = new float[4];

    private float animalReorderTime = 0.0f;

    /// <summary>
    /// The added animal starts 8.5 units up and falls under gravity. It lands after about sqrt(2 ×
    /// 8.5 / 19.62) ≈ 0.93 s.
    /// </summary>
    private float newAnimalY = 8.5f;
    private float newAnimalVelocity = 0.0f;

    /// <summary>
    /// Ignores a second tap on the same button in a row. GenerateSequence never puts the same
    /// animal at adjacent positions, so no correct answer needs one.
    /// </summary>
    private int lastInput = -1;
    public int pressedIndex = -1;

    public GameObject prefabCoin;
    public GameObject canvas;

    public GameObject newButton;

    private bool started = false;
    public GameObject tapToStart;

    public RectTransform rectProgress;
    public RectTransform rectAnimal;
    public RectTransform rectGiftBox;
    public GameObject prefabGameOverPopup;

    public GameObject backButton;

    /// <summary>
    /// Alpha of the black overlay. It starts opaque, Update lowers it by 2 per second, so the scene
    /// fades in over half a second, and FadeOut raises it by 1 per second.
    /// </summary>
    private float fade = 1.0f;

    private float[] randomAnimTimers = new float[4];
    /// <summary>
    /// Set by the back button or the game-over popup. Either flag makes Update fade out and then
    /// load scene 1.
    /// </summary>
    public bool goBack = false;
    public bool retry = false;

    public int coinsCollected;
    public int score;

    public Text textScore;
    public Image imgFade;

    public string[] animalAnimations;

    /// <summary>
    /// levelIndex thresholds that award a gift. giftLevel indexes into this array, and every check
    /// stops at Length - 1, so the last entry is never a target.
    /// </summary>
    public int[] giftLevels;
    public int giftLevel;

    /// <summary>
    /// One-second pause before the first jump of each sequence.
    /// </summary>
    private float playDelay = 0.0f;

    public bool giftCollected = false;

    public void StartGame()
    {
        started = true;
        tapToStart.SetActive(false);

        PlaySequence();
        textScore.text = score.ToString();
    }

    /// <summary>
    /// Runs before levelIndex goes up, so the payout is the coin value of the level just won.
    /// </summary>
    public void AddCoin()
    {
        coinsBar.AddCoins(levels[levelIndex].coins, animals[sequence[sequenceIndex]].transform.position);
    }

    void Awake()
    {
        instance = this;
        imgFade.color = new Color(0.0f, 0.0f, 0.0f, fade);
    }

    public void Back()
    {
        goBack = true;
    }

    public void GameOver()
    {
        Instantiate(prefabGameOverPopup, canvas.transform);
        Destroy(backButton);
        state = SequenceState.GameOver;
    }

    /// <summary>
    /// Reports true once the overlay is fully opaque. From 0 at 1 per second, that takes one
    /// second.
    /// </summary>
    private bool FadeOut()
    {
        fade += Time.deltaTime;
        imgFade.color = new Color(0.0f, 0.0f, 0.0f, fade);
        if (fade >= 1.0f)
        {
            return true;
        }

        return false;
    }

    void Start()
    {
        // Saved progress sets where play starts: 17 or more starts at level 5, 9 or more at level
        // 2, and anything lower keeps the inspector value.
        if(SavedData.GetInt("SequenceLevel", 0) >= 17)
        {
            levelIndex = 5;
        }
        else if(SavedData.GetInt("SequenceLevel", 0) >= 9)
        {
            levelIndex = 2;
        }

        // The score starts equal to the starting level, so a player who starts at level 5 sees 5
        // before winning anything.
        score = levelIndex;

        for(int i = 0; i < 4; i++)
        {
            randomAnimTimers[i] = Random.Range(5.0f, 10.0f);
        }

        giftLevel = SavedData.GetInt("MinigameLevel", 0);
        // The progress bar is hidden once every gift threshold has been used.
        if(giftLevel >= giftLevels.Length - 1)
        {
            rectProgress.gameObject.SetActive(false);
        }

        coinsBar.value = SavedData.GetInt("Coins", 0);
        coinsBar.text.text = coinsBar.value.ToString();
    }

    /// <summary>
    /// Only acts when a GiftList is already saved. It appends a GiftData built from the saved
    /// ToyGiftName, writes the list back, and advances ToyGiftIndex and MinigameLevel. When no list
    /// is saved, nothing is written.
    /// </summary>
    private void AddGift()
    {
        string savedGiftString = SavedData.GetJSON("GiftList", null);

        if (savedGiftString != null)
        {
            GiftList retrievedGift = JsonUtility.FromJson<GiftList>(savedGiftString);

            //add a new item to the list
            GiftData itemData = new GiftData(0, 0, 1, 0, SavedData.GetString("ToyGiftName", ""));
            retrievedGift.list.Add(itemData);

            //save the gift list to json and re-save it
            string objectJson = JsonUtility.ToJson(retrievedGift);
            SavedData.SetJSON("GiftList", objectJson);

            SavedData.SetInt("ToyGiftIndex", SavedData.GetInt("ToyGiftIndex", 0) + 1);
            SavedData.SetInt("MinigameLevel", SavedData.GetInt("MinigameLevel", 0) + 1);

            giftCollected = true;
        }
    }

    void Update()
    {
        // Each animal's timer counts down from 5–10 s. When it expires and the animal is idle, a
        // random one-shot animation plays and looping Idle is queued after it.
        for (int i = 0; i < 4; i++)
        {
            randomAnimTimers[i] -= Time.deltaTime;
            if(randomAnimTimers[i] <= 0.0f)
            {
                randomAnimTimers[i] = Random.Range(5.0f, 10.0f);
                if(animalsSpine[i].AnimationName == "Idle")
                {
                    animalsSpine[i].AnimationState.SetAnimation(0, animalAnimations[Random.Range(0, animalAnimations.Length)], false);
                    animalsSpine[i].AnimationState.AddAnimation(0, "Idle", true, 0.0f);
                }
            }
        }

        // Returning here stops all gameplay while the fade-out runs.
        if (goBack || retry)
        {
            if(FadeOut())
            {
                if (retry)
                {
                    SceneManager.LoadScene(1);
                }
                else
                {
                    SceneManager.LoadScene(1);
                }
            }

            return;
        }

        if(fade > 0.0f)
        {
            fade -= Time.deltaTime * 2.0f;
        }

        imgFade.color = new Color(0.0f, 0.0f, 0.0f, fade);

        // Before the game starts, any first mouse press starts it, and the rest of this frame is
        // skipped.
        if(!started)
        {
            if(Input.GetMouseButtonDown(0))
            {
                StartGame();
            }

            return;
        }


        // Velocity is updated before position each frame. Landing clamps the height to 0, and Idle
        // is set only on the frame the animal comes down from above 0. Velocity keeps falling
        // while the animal is grounded, but every jump overwrites it.
        for(int i = 0; i < 4; i++)
        {
            float lastY = animalY[i];

            velocity[i] += gravity * Time.deltaTime;
            animalY[i] += velocity[i] * Time.deltaTime;

            if(animalY[i] <= 0.0f)
            {
                animalY[i] = 0.0f;

                if(lastY > 0.0f && animalY[i] <= 0.0f)
                {
                    animalsSpine[i].AnimationState.SetAnimation(0, "Idle", true);
                }
            }

            Vector3 pos = animals[i].position;
            pos.y = animalY[i];

            animals[i].position = pos;
        }

        // Target fraction is levelIndex / giftLevels[giftLevel], as a float to avoid integer
        // division. For example, level 3 against a threshold of 6 gives 0.5. The marker moves 100
        // units/s and is capped at the bar height; the fill moves 0.1 per second.
        if(giftLevel < giftLevels.Length - 1)
        {
            rectAnimal.anchoredPosition = new Vector2(0.0f, Mathf.MoveTowards(rectAnimal.anchoredPosition.y, Mathf.Min(rectProgress.sizeDelta.y, ((float)levelIndex / giftLevels[giftLevel]) * rectProgress.sizeDelta.y), Time.deltaTime * 100.0f));
            imgProgress.fillAmount = Mathf.MoveTowards(imgProgress.fillAmount, ((float)levelIndex / giftLevels[giftLevel]), Time.deltaTime * .1f);
        }

        if (state == SequenceState.PlayingSequence)
        {
            // When the delay runs out, the first animal (sequenceIndex 0) is launched.
            if(playDelay > 0.0f)
            {
                playDelay -= Time.deltaTime;
                if(playDelay <= 0.0f)
                {
                    velocity[sequence[sequenceIndex]] = jumpVelocity;
                    animalsSpine[sequence[sequenceIndex]].AnimationState.SetAnimation(0, "InTheAir", false);
                }

                return;
            }

            // The physics loop above runs earlier in this same Update. So a just-launched animal
            // is already above 0 here, and the next animal waits until the current one lands.
            int currentAnimalIndex = sequence[sequenceIndex];

            if (animalY[currentAnimalIndex] <= 0.0f)
            {
                if(sequenceIndex < sequence.Length - 1)
                {
                    sequenceIndex += 1;
                    velocity[sequence[sequenceIndex]] = jumpVelocity;
                    animalsSpine[sequence[sequenceIndex]].AnimationState.SetAnimation(0, "InTheAir", false);
                }
                else
                {
                    // After the last animal lands, a fresh input buffer of the same length is
                    // allocated.
                    state = SequenceState.WaitingForInput;
                    inputSequence = new int[sequence.Length];
                    inputs = 0;
                }
            }
        }
        else if(state == SequenceState.WaitingForInput)
        {
            // Checks only after every tap is in; any mismatch ends the game.
            if(inputs == inputSequence.Length)
            {
                bool win = true;

                for(int i = 0; i < inputSequence.Length; i++)
                {
                    if(inputSequence[i] != sequence[i])
                    {
                        win = false;
                        break;
                    }
                }

                if(win)
                {
                    AddCoin();
                    score += 1;
                    textScore.text = score.ToString();
                    coinsCollected += levels[levelIndex].coins;
                    // At the last level, levelIndex stays put and rounds repeat at that
                    // difficulty.
                    if (levelIndex < levels.Length - 1)
                    {
                        levelIndex += 1;

                        // Start reads this value to pick the starting level next session.
                        SavedData.SetInt("SequenceLevel", levelIndex);

                        // Reaching the current gift threshold records the gift and ends the
                        // session with the popup. No new round starts.
                        if (giftLevel < giftLevels.Length - 1 && levelIndex >= giftLevels[giftLevel])
                        {
                            giftCollected = true;
                            AddGift();
                            GameOver();
                            return;
                        }

                        //new animal
                        if (levels[levelIndex - 1].animalCount < levels[levelIndex].animalCount)
                        {
                            AddAnimal();
                            return;
                        }
                    }

                    PlaySequence();
                    return;
                }
                else
                {
                    GameOver();
                    return;
                }
            }

            // inputs < sequence.Length keeps taps from overrunning the buffer. OverlapPoint finds
            // the button collider under the pointer.
            if(inputs < sequence.Length && Input.GetMouseButtonDown(0))
            {
                var collider = Physics2D.OverlapPoint(gameCamera.ScreenToWorldPoint(Input.mousePosition));
                if(collider != null)
                {
                    var seqBtn = collider.GetComponent<SequenceButton>();
                    if(seqBtn != null)
                    {
                        if(lastInput != seqBtn.index)
                        {
                            lastInput = seqBtn.index;

                            pressedIndex = seqBtn.index;

                            velocity[lastInput] = jumpVelocity;
                            // This frame's physics has already run, so the animal is lifted off
                            // the ground here right away.
                            animalY[lastInput] += velocity[lastInput] * Time.deltaTime;
                            animalsSpine[lastInput].AnimationState.SetAnimation(0, "InTheAir", false);

                            inputSequence[inputs] = seqBtn.index;
                            inputs += 1;
                        }
                    }
                }
            }
        }
        else if(state == SequenceState.NewAnimal)
        {
            // Over one second, animal 1 slides from the origin to x = -4/3 and animal 2 from x = 4
            // to 4/3. At the same time animals[3] falls. The drop moves only index 3, so it
            // matches AddAnimal only when the new animalCount is 4.
            if(animalReorderTime < 1.0f)
            {
                animalReorderTime += Time.deltaTime;
                if(animalReorderTime >= 1.0f)
                {
                    animalReorderTime = 1.0f;
                    animalsSpine[1].AnimationState.SetAnimation(0, "Idle", true);
                    animalsSpine[2].AnimationState.SetAnimation(0, "Idle", true);
                    animalsSpine[2].AnimationState.TimeScale = 1.0f;
                }

                animals[1].position = Vector3.Lerp(Vector3.zero, new Vector3(-1.3333334f, 0.0f, 0.0f), animalReorderTime);
                animals[2].position = Vector3.Lerp(new Vector3(4.0f, 0.0f, 0.0f), new Vector3(1.3333334f, 0.0f, 0.0f), animalReorderTime);
            }

            newAnimalVelocity += gravity * Time.deltaTime;
            newAnimalY += newAnimalVelocity * Time.deltaTime;

            Vector3 pos = animals[3].position;
            pos.y = newAnimalY;

            animals[3].position = pos;

            if(newAnimalY <= 0.0f)
            {
                newAnimalY = 0.0f;
                animalsSpine[3].AnimationState.SetAnimation(0, "Idle", true);
            }

            // The next round starts only when both the slide and the fall are done. PlaySequence
            // changes state, so this runs once.
            if (newAnimalY <= 0.0f && animalReorderTime >= 1.0)
            {
                PlaySequence();
            }
        }
    }

    /// <summary>
    /// Resets playback and tap tracking, builds a new sequence, and waits one second before the
    /// first jump.
    /// </summary>
    void PlaySequence()
    {
        sequenceIndex = 0;
        lastInput = -1;

        GenerateSequence();

        state = SequenceState.PlayingSequence;

        playDelay = 1.0f;
    }

    void AddAnimal()
    {
        state = SequenceState.NewAnimal;

        animals[levels[levelIndex].animalCount - 1].gameObject.SetActive(true);
        newButton.SetActive(true);

        // Animal 2 travels 2.67 units in the same second that animal 1 travels 1.33, and its walk
        // animation runs at double speed. Update sets it back to 1 when the slide ends.
        animalsSpine[1].AnimationState.SetAnimation(0, "WalkLeft", true);
        animalsSpine[2].AnimationState.SetAnimation(0, "WalkLeft", true);
        animalsSpine[2].AnimationState.TimeScale = 2.0f;
    }

    /// <summary>
    /// Each position is redrawn until it differs from the previous position and, where the last
    /// round was long enough, from the last round's entry at that index. Example: with 3 animals,
    /// last round [0,2,1] and sequence[0] = 1, position 1 must avoid both 2 and 1, so it becomes 0.
    /// </summary>
    void GenerateSequence()
    {
        pressedIndex = -1;

        var level = levels[levelIndex];

        lastSequence = sequence;

        sequence = new int[level.jumpCount];
        for(int i = 0; i < level.jumpCount; i++)
        {
            sequence[i] = Random.Range(0, level.animalCount);

            if(i <= lastSequence.Length - 1)
            {
                if(i <= 0)
                {
                    while(lastSequence[i] == sequence[i])
                    {
                        sequence[i] = Random.Range(0, level.animalCount);
                    }
                }
                else
                {
                    while(lastSequence[i] == sequence[i] || sequence[i - 1] == sequence[i])
                    {
                        sequence[i] = Random.Range(0, level.animalCount);
                    }
                }
            }
            else if(i > 0)
            {
                while(sequence[i - 1] == sequence[i])
                {
                    sequence[i] = Random.Range(0, level.animalCount);
                }
            }
        }
    }

    void LateUpdate()
    {
        // Scales the sky to the orthographic view. A size of 5 with a 16:9 aspect gives 10 units
        // high by about 17.8 wide.
        float height = 2.0f * gameCamera.orthographicSize;
        float width = height * gameCamera.aspect;

        transformSky.localScale = new Vector3(width, height, 1.0f);
    }
}
