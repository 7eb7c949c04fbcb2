/*
 * Game-over popup that grows from zero to full size and spins a light. On Start it shows the
 * coins, the score and the best score, shows the gift when one was collected, and saves a new high
 * score. Back and Retry pass a flag to the controller and remove the popup.
 */
using CalneNor;
using UnityEngine;
using UnityEngine.UI;

public class SequenceGameOver : MonoBehaviour
{
    /// <summary>
    /// Starts at 0, so the popup opens invisible. SmoothDamp then eases it toward 1.
    /// </summary>
    private float scale;
    private float velocity;

    public float smoothTime = 0.2f;

    public Text textCoins;
    public Text textScore;
    public Text textBestScore;
    public Transform purpleLight;
    public float purpleLightSpeed;
    public GameObject giftGO;

    void Awake()
    {
        transform.localScale = Vector3.one * scale;
    }

    void Start()
    {
        textCoins.text = SequenceController.instance.coinsCollected.ToString();

        int ourScore = SequenceController.instance.score;
        textScore.text = ourScore.ToString("0");

        // The best score is shown before it is updated, so a new record displays the previous
        // best.
        textBestScore.text = "Best: " + SavedData.GetInt("SequenceHighscore", 0);

        giftGO.SetActive(SequenceController.instance.giftCollected);
        purpleLight.gameObject.SetActive(SequenceController.instance.giftCollected);
        
        if (ourScore > SavedData.GetInt("SequenceHighscore", 0))
        {
            SavedData.SetInt("SequenceHighscore", ourScore);
        }
    }

    void Update()
    {
        purpleLight.eulerAngles = new Vector3(0.0f, 0.0f, purpleLight.eulerAngles.z + (Time.deltaTime * purpleLightSpeed));
        scale = Mathf.SmoothDamp(scale, 1.0f, ref velocity, smoothTime);

        transform.localScale = Vector3.one * scale;
    }

    public void Back()
    {
        SequenceController.instance.goBack = true;
        Destroy(gameObject);
    }

    public void Retry()
    {
        SequenceController.instance.retry = true;
        Destroy(gameObject);
    }
}
