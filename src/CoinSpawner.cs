using System;
using UnityEngine;

public class CoinSpawner : MonoBehaviour
{
	public static CoinSpawner instance;
	public static int globalId;
	public GameObject coinPrefab;
	public Vector3 startSpawnPos;
	public int count = 5;
	public int coinCapacity = 1000;
	private CoinReward[] spawnedCoins;

	private void Awake()
	{
		instance = this;
		coinCapacity = CalneNor.SavedData.GetInt("GiftCoinCapacity", 1000);
		globalId = CalneNor.SavedData.GetInt("GlobalCoinId", 0);
		spawnedCoins = new CoinReward[coinCapacity];
		LoadCoins();
	}

	private void Start()
	{
	}

	public void SetCoinAsTaken(CoinReward _coin)
	{
		CalneNor.SavedData.SetInt("RewardCoin" + _coin.id, 1);
	}

	public void SpawnCoins(Vector3 _spawn, float _bouncyness, int _count)
	{
		int num = globalId;
		int num2 = globalId + _count;
		coinPrefab.GetComponent<SphereCollider>().material.bounciness = _bouncyness;
		for (int i = num; i < num2; i++)
		{
			Vector3 _pos = new Vector3(GetRandom(_spawn.x), _spawn.y, GetRandom(_spawn.z));
			CalneNor.SavedData.SetInt("RewardCoin" + globalId, 0);
			CalneNor.SavedData.SetDouble("RewardCoin" + globalId + "x", _pos.x);
			CalneNor.SavedData.SetDouble("RewardCoin" + globalId + "z", _pos.z);
			SpawnCoin(_pos, globalId, _spawn);
		}
	}

	private void SpawnCoin(Vector3 _pos, int _index, Vector3 _spawnOrigin)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(coinPrefab, _pos, Quaternion.identity, World.instance.gameParent);
		CoinReward component = gameObject.transform.GetChild(0).GetComponent<CoinReward>();
		component.id = _index;
		component.worldPos = _pos;
		component.originX = _spawnOrigin.x;
		component.Launch();
		Touchable component2 = gameObject.transform.GetChild(0).GetComponent<Touchable>();
		component2.trashData.coinAmount = 1;
		component2.trashData.type = 3;
		if (_index > coinCapacity - 10)
		{
			print("Resized array from " + coinCapacity + " to " + coinCapacity * 2);
			Array.Resize(ref spawnedCoins, coinCapacity * 2);
			coinCapacity *= 2;
			CalneNor.SavedData.SetInt("GiftCoinCapacity", coinCapacity);
		}
		spawnedCoins[_index] = component;
		if (_index >= globalId)
		{
			globalId++;
			CalneNor.SavedData.SetInt("GlobalCoinId", globalId);
		}
	}

	private float GetRandom(float _start)
	{
		return _start + UnityEngine.Random.Range(-1f, 1f);
	}

	private void LoadCoins()
	{
		for (int i = 0; i < globalId; i++)
		{
			if (CalneNor.SavedData.GetInt("RewardCoin" + i, 1) == 0)
			{
				Vector3 zero = new Vector3(0f, 0f, 0f);
				zero.x = Convert.ToSingle(CalneNor.SavedData.GetDouble("RewardCoin" + i + "x", 0.0));
				zero.z = Convert.ToSingle(CalneNor.SavedData.GetDouble("RewardCoin" + i + "z", 0.0));
				zero.y = World.instance.GetYFromZ(zero.z);
				SpawnCoin(zero, i, zero);
			}
		}
	}
}
