/*
 * Spawns physical reward coins and keeps them alive across sessions through SavedData. Awake reads
 * the saved array capacity and next free id, then LoadCoins rebuilds every coin whose "RewardCoin"
 * flag is still 0. SpawnCoins writes that flag and the x and z position for each new coin before
 * SpawnCoin instantiates it, so a later load can restore it. SetCoinAsTaken sets the flag to 1 so
 * the coin is skipped from then on. The static globalId is the next unused id and is shared by the
 * spawn and load paths.
 */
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
		// The array is indexed directly by coin id, so it has to be sized from the saved capacity
		// before LoadCoins runs.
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
		int firstId = globalId;
		int endId = globalId + _count;
		coinPrefab.GetComponent<SphereCollider>().material.bounciness = _bouncyness;
		for (int i = firstId; i < endId; i++)
		{
			Vector3 coinPos = new Vector3(GetRandom(_spawn.x), _spawn.y, GetRandom(_spawn.z));
			// Flag 0 marks the coin as not yet collected, which is the only state LoadCoins
			// respawns.
			CalneNor.SavedData.SetInt("RewardCoin" + globalId, 0);
			CalneNor.SavedData.SetDouble("RewardCoin" + globalId + "x", coinPos.x);
			CalneNor.SavedData.SetDouble("RewardCoin" + globalId + "z", coinPos.z);
			SpawnCoin(coinPos, globalId, _spawn);
		}
	}

	private void SpawnCoin(Vector3 _pos, int _index, Vector3 _spawnOrigin)
	{
		GameObject coinObject = Instantiate(coinPrefab, _pos, Quaternion.identity, World.instance.gameParent);
		CoinReward coin = coinObject.transform.GetChild(0).GetComponent<CoinReward>();
		coin.id = _index;
		coin.worldPos = _pos;
		coin.originX = _spawnOrigin.x;
		coin.Launch();
		Touchable touchable = coinObject.transform.GetChild(0).GetComponent<Touchable>();
		touchable.trashData.coinAmount = 1;
		touchable.trashData.type = 3;
		// Grows the array once an id comes within 10 of capacity, doubling it and saving the new
		// size; for example, capacity 1000 and id 991 give 2000.
		if (_index > coinCapacity - 10)
		{
			print("Resized array from " + coinCapacity + " to " + coinCapacity * 2);
			Array.Resize(ref spawnedCoins, coinCapacity * 2);
			coinCapacity *= 2;
			CalneNor.SavedData.SetInt("GiftCoinCapacity", coinCapacity);
		}
		spawnedCoins[_index] = coin;
		// Only ids at or beyond globalId advance the counter, so coins restored by LoadCoins leave
		// it unchanged.
		if (_index >= globalId)
		{
			globalId++;
			CalneNor.SavedData.SetInt("GlobalCoinId", globalId);
		}
	}

	private float GetRandom(float _start)
	{
		// Scatters the coin up to one unit either side of the given coordinate.
		return _start + UnityEngine.Random.Range(-1f, 1f);
	}

	private void LoadCoins()
	{
		for (int i = 0; i < globalId; i++)
		{
			// The default of 1 means ids with no saved flag are treated as taken and are not
			// respawned.
			if (CalneNor.SavedData.GetInt("RewardCoin" + i, 1) == 0)
			{
				Vector3 coinPos = Vector3.zero;
				coinPos.x = Convert.ToSingle(CalneNor.SavedData.GetDouble("RewardCoin" + i + "x", 0.0));
				coinPos.z = Convert.ToSingle(CalneNor.SavedData.GetDouble("RewardCoin" + i + "z", 0.0));
				// Height is not stored; it is recomputed from z through World.
				coinPos.y = World.instance.GetYFromZ(coinPos.z);
				SpawnCoin(coinPos, i, coinPos);
			}
		}
	}
}
