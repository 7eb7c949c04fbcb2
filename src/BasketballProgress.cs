/*
 * Shows the basketball trophy progress bar: an animal icon slides right one step per MoveToNewPos
 * call toward a trophy placed a full bar width away, with divider marks between the steps.
 * InitTrophy reads the saved trophy level. It hides the whole bar once every trophy sprite is used
 * up; otherwise it places the trophy, sizes its sprite and rebuilds the dividers. Start records
 * both icons' starting positions so Restart can put them back before InitTrophy shifts the trophy
 * again. Update animates a step only while state is Moving.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasketballProgress : MonoBehaviour
{
    public Transform stepPlaceholder;
    public GameObject step;
    public Sprite[] trophies;
    public Image animalImage;
    public Image trophyImage;
    public ProgresState state;
    public bool isActive;


    /// <summary>
    /// Bar length in local units; a level needing n goals moves the animal 977 / n per step.
    /// </summary>
    public const float progressBarWidth = 977;
    public float moveDist;
    const float defaultTrophyHeight = 83;
    Vector3 animalInitialPos;
    Vector3 trophyInitialPos;
    Vector3 animalStartPos;
    Vector3 animalEndPos;
    Vector3 trophyEndPos;
    float moveTimer;
    float moveTime = 1f;

    Image[] steps;
    int trophyLevel;

    public void Start()
    {
        animalInitialPos = animalImage.rectTransform.localPosition;
        trophyInitialPos = trophyImage.rectTransform.localPosition;
    }

    /// <summary>
    /// Each step starts from wherever the animal is now, so steps add up; with 5 goals, each call
    /// moves it 195.4 units further.
    /// </summary>
    void InitPositions()
    {
        animalStartPos = animalImage.rectTransform.localPosition;
        animalEndPos = animalStartPos;
        animalEndPos.x += progressBarWidth / BasketballGameController.instance.trophieLevels[trophyLevel];
    }

    public void Restart()
    {
        animalImage.rectTransform.localPosition = animalInitialPos;
        trophyImage.rectTransform.localPosition = trophyInitialPos;
        InitTrophy();
    }

    /// <summary>
    /// Each call adds progressBarWidth to the trophy's current x, so it relies on the position that
    /// Restart restores beforehand.
    /// </summary>
    public void InitTrophy()
    {
        trophyLevel = CalneNor.SavedData.GetInt("trophieLevel", 0);

        if (trophyLevel >= trophies.Length)
        {
            trophyImage.gameObject.SetActive(false);
            gameObject.SetActive(false);
            isActive = false;
            return;
        }
        else
        {
            isActive = true;
        }

        // Stops at the first goal amount whose saved owned flag isn't 1; if all are owned, the
        // trophy and the dividers are left unchanged.
        foreach (var amount in BasketballGameController.instance.trophieLevels)
        {
            if (CalneNor.SavedData.GetInt("trophie" + amount + "owned", 0) == 1)
            {
                continue;
            }
            else
            {
                trophyEndPos = trophyImage.rectTransform.localPosition;
                trophyEndPos.x += progressBarWidth;
                trophyImage.rectTransform.localPosition = trophyEndPos;
                SetTrophyImage(trophies[trophyLevel]);
                InitSteps();
                break;
            }
        }
    }

    void InitSteps()
    {
        // Removes the previous dividers before adding new ones.
        foreach (Transform child in stepPlaceholder)
        {
            Destroy(child.gameObject);
        }

        var trophieLevel = BasketballGameController.instance.trophieLevels[trophyLevel];
        var stepWidth = progressBarWidth / trophieLevel;

        // n goals need n - 1 inner dividers; with 4 goals they sit at 244.25, 488.5 and 732.75.
        for (var i = 0; i < trophieLevel - 1; i++)
        {
            var newStep = Instantiate(step, stepPlaceholder);
            var image = newStep.GetComponent<Image>();
            var newPos = image.rectTransform.localPosition;
            newPos.x += stepWidth * (i + 1);
            image.rectTransform.localPosition = newPos;
        }
    }

    void SetTrophyImage(Sprite _image)
    {
        // Factor that brings the sprite's native height to 83; a 166-pixel sprite gives 0.5, and
        // the lines below then set x and y scale to 0.7 and z to 0.5.
        var scale = defaultTrophyHeight / _image.rect.height;
        trophyImage.sprite = _image;
        trophyImage.SetNativeSize();

        trophyImage.rectTransform.localScale = Vector3.one;
        trophyImage.rectTransform.localScale = new Vector3(trophyImage.rectTransform.localScale.x * scale + 0.2f, trophyImage.rectTransform.localScale.y * scale + 0.2f, trophyImage.rectTransform.localScale.z * scale);
    }

    public void MoveToNewPos()
    {
        // Does nothing once InitTrophy has found that all trophies are won.
        if (!isActive)
        {
            return;
        }

        InitPositions();
        moveTimer = 0;
        state = ProgresState.Moving;
    }

    void MoveComplete()
    {
        moveTimer = 0;
        state = ProgresState.InPlace;
    }

    void Update()
    {
        switch (state)
        {
            case ProgresState.Moving:
                moveTimer += Time.deltaTime;

                // Lerp clamps its factor to 0..1, so the icon reaches the end after one second on
                // the timer and stays there.
                animalImage.rectTransform.localPosition = Vector3.Lerp(animalStartPos, animalEndPos, moveTimer);

                if (moveTimer >= moveTime)
                {
                    MoveComplete();
                }

                break;
        }
    }

}
