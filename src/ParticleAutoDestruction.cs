/*
 * Destroys its GameObject once every ParticleSystem on it or its children has stopped, checking
 * each frame; if Start finds none, the first Update destroys it.
 */
using System;
using UnityEngine;

public class ParticleAutoDestruction : MonoBehaviour
{
	//Here the particles are directly attached to this GameObject.
	private ParticleSystem[] particleSystems;
	
	void Start() {
		particleSystems = this.GetComponentsInChildren<ParticleSystem>();
	}
	
	void Update () {
		bool allStopped = true;
		
		foreach (ParticleSystem ps in particleSystems)
		{
			if (!ps.isStopped)
				allStopped = false;
		}
		
		if (allStopped)
			UnityEngine.Object.Destroy(gameObject);
	}
}
