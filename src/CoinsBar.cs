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
	private string saveDate = "LastSaveDate";
	private string saveDoubleReward = "WatctVideoDoubleReward";
	private int DoubleRewardTimes = 3;
	private List<Coin> coins;
	private Vector3 endPoint;

	private void Awake()
	{
		int year = DateTime.Now.Year;
		int month = DateTime.Now.Month;
		int day = DateTime.Now.Day;
		string savedDate = SavedData.GetString(saveDate, "0/0/0");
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
			Sequence s = DOTween.Sequence();
			s.Append(Tip.transform.DOScale(localScale * 1.1f, 0.2f).SetEase(Ease.InBounce));
			s.Append(Tip.transform.DOScale(localScale, 0.2f).SetEase(Ease.InBounce));
			s.SetLoops(-1);
		}
	}

	private void Start()
	{
		coins = new List<Coin>();
		endPoint = new Vector3(-7f, 0f, 0f) + base.transform.position;
	}

	private void Update()
	{
		endPoint = new Vector3(-7f, 0f, 0f) + base.transform.position;
		if (JumperControllerV2.instance != null || P001Controller.instance != null)
		{
			endPoint = base.transform.position;
		}
		for (int i = 0; i < coins.Count; i++)
		{
			float num = Time.time - coins[i].time;
			coins[i].gameObject.transform.position = Vector3.Lerp(coins[i].origin, endPoint, num / 0.5f);
			if (!(num >= 0.5f))
			{
				continue;
			}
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
		int num = SavedData.GetInt(saveDoubleReward, 0);
		num++;
		if (num >= DoubleRewardTimes)
		{
			SetActiveRetTip(active: false);
		}
		if (num > DoubleRewardTimes)
		{
			return;
		}
		SavedData.SetInt(saveDoubleReward, num);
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
		AddCoinsWithDelay(0.07f, amount / 5, pos);
		AddCoinsWithDelay(0.14f, amount / 5, pos);
		AddCoinsWithDelay(0.21f, amount / 5, pos);
		AddCoinsWithDelay(0.28f, amount / 5, pos);
		AddCoinsWithDelay(0.35f, amount / 5, pos);
	}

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
		Vector3 vector = Camera.main.WorldToScreenPoint(pos);

		if (JumperControllerV2.instance != null)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(JumperControllerV2.instance.prefabFXCoin, pos, Quaternion.identity);
			gameObject.transform.SetParent(JumperControllerV2.instance.canvas.transform);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			Coin coin = (Coin)gameObject.GetComponent(typeof(Coin));
			coin.amount = amount;
			coin.origin = pos;
			coin.time = Time.time;
			coins.Add(coin);
			return;
		}
		if (SequenceController.instance != null)
		{
			GameObject gameObject2 = UnityEngine.Object.Instantiate(SequenceController.instance.prefabCoin, vector, Quaternion.identity);
			gameObject2.transform.SetParent(SequenceController.instance.canvas.transform);
			gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
			Coin coin2 = (Coin)gameObject2.GetComponent(typeof(Coin));
			coin2.amount = amount;
			coin2.origin = gameObject2.transform.position;
			coin2.time = Time.time;
			coins.Add(coin2);
			return;
		}
		if (World.instance != null)
		{
			GameObject gameObject3 = UnityEngine.Object.Instantiate(World.instance.prefabCoin, vector,
				Quaternion.identity);
			gameObject3.transform.SetParent(World.uiContainer.transform);
			gameObject3.transform.localScale = new Vector3(1f, 1f, 1f);
			Coin coin3 = (Coin)gameObject3.GetComponent(typeof(Coin));
			coin3.amount = amount;
			coin3.origin = gameObject3.transform.position;
			coin3.time = Time.time;
			coins.Add(coin3);
		}
		if (BasketballGameController.instance != null)
		{
			endPoint = new Vector3(0, 0, 0) + base.transform.position;
			vector = pos;
			GameObject gameObject4 = UnityEngine.Object.Instantiate(BasketballGameController.instance.prefabCoin, vector,
				Quaternion.identity);
			gameObject4.transform.SetParent(BasketballGameController.instance.canvas.transform, true);
			gameObject4.transform.localScale = new Vector3(1f, 1f, 1f);
			Coin coin4 = (Coin)gameObject4.GetComponent(typeof(Coin));
			coin4.amount = amount;
			coin4.origin = gameObject4.transform.position;
			coin4.time = Time.time;
			coins.Add(coin4);
		}
		if (P001Controller.instance != null)
		{
			vector = pos;
			GameObject gameObject5 = UnityEngine.Object.Instantiate(P001Controller.instance.prefabCoin, vector,
				Quaternion.identity);
			gameObject5.transform.SetParent(P001Controller.instance.canvas.transform);
			gameObject5.transform.localScale = new Vector3(1f, 1f, 1f);
			Coin coin5 = (Coin)gameObject5.GetComponent(typeof(Coin));
			coin5.amount = amount;
			coin5.origin = gameObject5.transform.position;
			coin5.time = Time.time;
			coins.Add(coin5);
		}

		if (PostcardController.instance != null)
		{
			vector = pos;
			GameObject gameObject6 = UnityEngine.Object.Instantiate(PostcardController.instance.prefabCoin, vector,
				Quaternion.identity);
			gameObject6.transform.SetParent(PostcardController.instance.canvas.transform);
			gameObject6.transform.localScale = new Vector3(1f, 1f, 1f);
			Coin coin6 = (Coin)gameObject6.GetComponent(typeof(Coin));
			coin6.amount = amount;
			coin6.origin = gameObject6.transform.position;
			coin6.time = Time.time;
			coins.Add(coin6);
		}
	}
}
