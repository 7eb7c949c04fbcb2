/*
 * Holds a coin's time, amount and origin, hidden in the Inspector; the class has no behavior of
 * its own.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
    [HideInInspector]
    public float time;
    [HideInInspector]
    public int amount;
    [HideInInspector]
    public Vector3 origin;

	void Start () {
		
	}
	
	void Update () {
		
	}
}
