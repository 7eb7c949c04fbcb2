/*
 * Drives a game-over panel. Start fills the texts from JumperControllerV2.instance and saves any
 * new high score. Update grows the panel to scale 1 while spinning a light. Back and Retry each
 * set a flag on the controller and destroy the panel.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class JumperGameOverV2 : MonoBehaviour
{
	private void Awake()
	{
		// scale has no initializer and is still zero here, so the panel first appears at zero size
		// and Update grows it.
		transform.localScale = Vector3.one * this.scale;
	}

	private void Start()
	{
		this.textCoins.text = JumperControllerV2.instance.coinsCollected.ToString();
		// A gridTotalIndex of 12 gives a score of 5; values below 7 give a negative score.
		int score = JumperControllerV2.instance.gridTotalIndex - 7;
		this.textScore.text = score.ToString();
		// Read before the save below, so a new record still shows the previous best.
		this.textBestScore.text = "Best: " + CalneNor.SavedData.GetInt("JumperHighscoreV2", 0);
		this.giftGO.SetActive(JumperControllerV2.instance.giftCollected);
		this.purpleLight.gameObject.SetActive(JumperControllerV2.instance.giftCollected);
		if (score > CalneNor.SavedData.GetInt("JumperHighscoreV2", 0))
		{
			CalneNor.SavedData.SetInt("JumperHighscoreV2", score);
		}
	}

	private void Update()
	{
		// Adds purpleLightSpeed degrees per second around the z axis.
		this.purpleLight.eulerAngles = new Vector3(0f, 0f, this.purpleLight.eulerAngles.z + Time.deltaTime * this.purpleLightSpeed);
		this.scale = Mathf.SmoothDamp(this.scale, 1f, ref this.velocity, this.smoothTime);
		transform.localScale = Vector3.one * this.scale;
	}

	public void Back()
	{
		JumperControllerV2.instance.goBack = true;
		Destroy(gameObject);
	}

	public void Retry()
	{
		JumperControllerV2.instance.retry = true;
		Destroy(gameObject);
	}

	private float scale;
	private float velocity;

	public Text textCoins;
	public Text textScore;
	public Text textBestScore;

	public Transform purpleLight;
	public float purpleLightSpeed;

	public GameObject giftGO;
	public float smoothTime = 0.2f;
}
