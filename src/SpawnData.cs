/*
 * Serializable description of a spawn: name, spawn type, prefab, and animal, toy and bed type.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SpawnData
{
    public string name;
    public SpawnType spawnType;
    public GameObject prefab;
    public AnimalTypes animalType;
    public ToyType toyType;
    public int bedType;
}
