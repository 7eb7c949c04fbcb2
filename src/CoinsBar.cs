/*
 * Shows and animates the player's coin total and persists it under "Coins". Each AddCoins call
 * creates a Coin object under whichever scene controller is present. Update then slides every
 * pending coin from its origin to the bar over 0.5 seconds and credits its amount when it arrives.
 * The AddCoin and purchase helpers split a payout into staggered delayed batches through the same
 * coroutine. A separate daily counter limits double-reward offers and resets when the stored date
 * differs from today.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using CalneNor;
using UnityEngine;
using UnityEngine.UI;

public class CoinsBar : MonoBehaviour
{
	public UnityEngine.UI.Button addCoinsButton;
	public LerpColor lerpColor;
	public LerpScale lerpScale;
	public Text text;
	public GameObject Tip;
	public int value;
	/// <summary>
	/// SavedData key for the last day the double-reward counter was reset.
	/// </summary>
	private string saveDate = "LastSaveDate";
	private string saveDoubleReward = "WatctVideoDoubleReward";
	/// <summary>
	/// Daily limit on double rewards; IsDoubleReward and AddDoubleRewardTimes both compare against
	/// it.
	/// </summary>
	private int DoubleRewardTimes = 3;
	private List<Coin> coins;
	private Vector3 endPoint;

	private void Awake()
	{
		int year = DateTime.Now.Year;
		int month = DateTime.Now.Month;
		int day = DateTime.Now.Day;
		string savedDate = SavedData.GetString(saveDate, "0/0/0");
		// Unpadded year/month/day, compared as text with the stored value; any difference resets
		// the daily counter to 0.
		string today = year + "/" + month + "/" + day;
		if (savedDate != today)
		{
			SavedData.SetString(saveDate, today);
			SavedData.SetInt(saveDoubleReward, 0);
		}
		if (Tip != null)
		{
			SetActiveRetTip(IsDoubleReward());
			Vector3 localScale = Tip.transform.localScale;
			Sequence pulse = DOTween.Sequence();
			pulse.Append(Tip.transform.DOScale(localScale * 1.1f, 0.2f).SetEase(Ease.InBounce));
			pulse.Append(Tip.transform.DOScale(localScale, 0.2f).SetEase(Ease.InBounce));
			// A loop count of -1 makes the grow-and-shrink pulse repeat indefinitely.
			pulse.SetLoops(-1);
		}
	}

	private void Start()
	{
		coins = new List<Coin>();
		endPoint = new Vector3(-7f, 0f, 0f) + transform.position;
	}

	private void Update()
	{
		// The target is recomputed every frame so it follows the bar if it moves; the jumper and
		// P001 scenes use the bar's own position instead of the offset.
		endPoint = new Vector3(-7f, 0f, 0f) + transform.position;
		if (JumperControllerV2.instance != null || P001Controller.instance != null)
		{
			endPoint = transform.position;
		}
		for (int i = 0; i < coins.Count; i++)
		{
			float elapsed = Time.time - coins[i].time;
			// Progress is elapsed/0.5, so a coin spawned at t=10 is halfway at t=10.25 and reaches
			// the target at t=10.5.
			coins[i].gameObject.transform.position = Vector3.Lerp(coins[i].origin, endPoint, elapsed / 0.5f);
			if (!(elapsed >= 0.5f))
			{
				continue;
			}
			// Credit is applied only after arrival, so the total and the shop refresh lag the
			// visual by half a second.
			value += coins[i].amount;
			text.text = value.ToString();
			SoundController.instance.PlaySound(Sounds.EarnCoin, 1f, false, 0f, 0f);
			CalneNor.SavedData.SetInt("Coins", value);
			if (World.instance != null)
			{
				World.instance.CheckForItemsToBuy();
				World.instance.shopController.RefreshShop();
			}
			if (PostcardController.instance != null)
			{
				PostcardController.instance.InitHats();
			}
			Destroy(coins[i].gameObject);
			coins.RemoveAt(i);
			// Stepping back after RemoveAt keeps the next coin, which shifted into slot i, from
			// being skipped.
			i--;
		}
		if (Common.IsPurchasedIapId(StoreTemplate.Tem("Gold").IapId) && addCoinsButton != null)
		{
			addCoinsButton.gameObject.SetActive(value: false);
		}
	}

	public void SetActiveRetTip(bool active)
	{
		if (Tip != null)
		{
			Tip.SetActive(active);
		}
	}

	public bool IsDoubleReward()
	{
		// Returns true while fewer than three double rewards have been used today.
		int times = SavedData.GetInt(saveDoubleReward, 0);
		Debug.LogError("Today DoubleRwardTime : " + times + "---------");
		if (times >= DoubleRewardTimes)
		{
			return false;
		}
		return true;
	}

	public void AddDoubleRewardTimes()
	{
		int times = SavedData.GetInt(saveDoubleReward, 0);
		times++;
		if (times >= DoubleRewardTimes)
		{
			SetActiveRetTip(active: false);
		}
		// The counter is saved only while it is at most the limit, so it stops at 3; a stored 3
		// becomes 4 here and is not written.
		if (times > DoubleRewardTimes)
		{
			return;
		}
		SavedData.SetInt(saveDoubleReward, times);
	}

	public void AddCoinsWithDelay(float _delay, int _count, Vector3 _pos)
	{
		StartCoroutine(DelayedAddCoins(_delay, _count, _pos));
	}

	private IEnumerator DelayedAddCoins(float _waitTime, int _coinCount, Vector3 _position)
	{
		yield return new WaitForSeconds(_waitTime);
		AddCoins(_coinCount, _position);
	}

	public void AddCoin(int amount, Vector3 pos)
	{
		// Integer division splits the amount into five equal batches; for example, 12 gives five
		// batches of 2, a total of 10.
		AddCoinsWithDelay(0.07f, amount / 5, pos);
		AddCoinsWithDelay(0.14f, amount / 5, pos);
		AddCoinsWithDelay(0.21f, amount / 5, pos);
		AddCoinsWithDelay(0.28f, amount / 5, pos);
		AddCoinsWithDelay(0.35f, amount / 5, pos);
	}

	/// <summary>
	/// Nine batches spaced 0.06 seconds apart, each shown as its own flying coin.
	/// </summary>
	public void AddPurchaseCoinLeft(Vector3 pos)
	{
		AddCoinsWithDelay(0.06f, 6249, pos);
		AddCoinsWithDelay(0.12f, 6249, pos);
		AddCoinsWithDelay(0.18f, 6249, pos);
		AddCoinsWithDelay(0.24f, 6249, pos);
		AddCoinsWithDelay(0.3f, 6249, pos);
		AddCoinsWithDelay(0.36f, 6249, pos);
		AddCoinsWithDelay(0.42f, 6249, pos);
		AddCoinsWithDelay(0.48f, 6249, pos);
		AddCoinsWithDelay(0.54f, 6249, pos);
	}

	/// <summary>
	/// Starts at 0.12 seconds, and its last batch differs from the others.
	/// </summary>
	public void AddPurchaseCoinRight(Vector3 pos)
	{
		AddCoinsWithDelay(0.12f, 6249, pos);
		AddCoinsWithDelay(0.18f, 6249, pos);
		AddCoinsWithDelay(0.24f, 6249, pos);
		AddCoinsWithDelay(0.3f, 6249, pos);
		AddCoinsWithDelay(0.36f, 6249, pos);
		AddCoinsWithDelay(0.42f, 6249, pos);
		AddCoinsWithDelay(0.48f, 6264, pos);
	}

	public void RemoveCoins(int amount)
	{
		// Updates the total at once, with no animation and no lower bound.
		value -= amount;
		text.text = value.ToString();
		SavedData.SetInt("Coins", value);
	}

	public void CoinsNotEnough()
	{
		lerpColor.StartLerp();
		lerpScale.StartLerp();
	}

	public void AddCoins(int amount, Vector3 pos)
	{
		// Screen position used by the SequenceController and World branches; the other branches
		// spawn at the given position directly.
		Vector3 spawnPos = Camera.main.WorldToScreenPoint(pos);

		// The jumper and sequence branches return early; the later branches do not, so each of
		// those controllers that exists adds its own coin for the same amount.
		if (JumperControllerV2.instance != null)
		{
			GameObject coinObject = Instantiate(JumperControllerV2.instance.prefabFXCoin, pos, Quaternion.identity);
			coinObject.transform.SetParent(JumperControllerV2.instance.canvas.transform);
			coinObject.transform.localScale = Vector3.one;
			Coin coin = coinObject.GetComponent<Coin>();
			coin.amount = amount;
			coin.origin = pos;
			coin.time = Time.time;
			coins.Add(coin);
			return;
		}
		if (SequenceController.instance != null)
		{
			GameObject coinObject = Instantiate(SequenceController.instance.prefabCoin, spawnPos, Quaternion.identity);
			coinObject.transform.SetParent(SequenceController.instance.canvas.transform);
			coinObject.transform.localScale = Vector3.one;
			Coin coin = coinObject.GetComponent<Coin>();
			coin.amount = amount;
			coin.origin = coinObject.transform.position;
			coin.time = Time.time;
			coins.Add(coin);
			return;
		}
		if (World.instance != null)
		{
			GameObject coinObject = Instantiate(World.instance.prefabCoin, spawnPos,
				Quaternion.identity);
			coinObject.transform.SetParent(World.uiContainer.transform);
			coinObject.transform.localScale = Vector3.one;
			Coin coin = coinObject.GetComponent<Coin>();
			coin.amount = amount;
			coin.origin = coinObject.transform.position;
			coin.time = Time.time;
			coins.Add(coin);
		}
		if (BasketballGameController.instance != null)
		{
			endPoint = Vector3.zero + transform.position;
			spawnPos = pos;
			GameObject coinObject = Instantiate(BasketballGameController.instance.prefabCoin, spawnPos,
				Quaternion.identity);
			// Passing true keeps the coin's world position while it is reparented to the canvas.
			coinObject.transform.SetParent(BasketballGameController.instance.canvas.transform, true);
			coinObject.transform.localScale = Vector3.one;
			Coin coin = coinObject.GetComponent<Coin>();
			coin.amount = amount;
			coin.origin = coinObject.transform.position;
			coin.time = Time.time;
			coins.Add(coin);
		}
		if (P001Controller.instance != null)
		{
			spawnPos = pos;
			GameObject coinObject = Instantiate(P001Controller.instance.prefabCoin, spawnPos,
				Quaternion.identity);
			coinObject.transform.SetParent(P001Controller.instance.canvas.transform);
			coinObject.transform.localScale = Vector3.one;
			Coin coin = coinObject.GetComponent<Coin>();
			coin.amount = amount;
			coin.origin = coinObject.transform.position;
			coin.time = Time.time;
			coins.Add(coin);
		}

		if (PostcardController.instance != null)
		{
			spawnPos = pos;
			GameObject coinObject = Instantiate(PostcardController.instance.prefabCoin, spawnPos,
				Quaternion.identity);
			coinObject.transform.SetParent(PostcardController.instance.canvas.transform);
			coinObject.transform.localScale = Vector3.one;
			Coin coin = coinObject.GetComponent<Coin>();
			coin.amount = amount;
			coin.origin = coinObject.transform.position;
			coin.time = Time.time;
			coins.Add(coin);
		}
	}
}
