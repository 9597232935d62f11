/*
 * Every two seconds, starting after 0.1 seconds, turns on emission for a random legacy
 * ParticleEmitter for 0.5 to 3 seconds. Bursts can overlap, and null slots are skipped.
 */
using UnityEngine;
using System;
using System.Collections;

public class DemoRandomSteamEmitter : MonoBehaviour 
{
	public ParticleEmitter[] emitters;
	void Start() 
	{
		InvokeRepeating("EmitSteam", 0.1f, 2.0f);
	}
	
	void EmitSteam()
	{
		StartCoroutine(EmitSteamDelay());
	}
	
	IEnumerator EmitSteamDelay() 
	{
		// The integer overload of Range excludes its maximum, so any index is valid.
		var randomEmitterIndex = UnityEngine.Random.Range(0, emitters.Length);
		if(emitters[randomEmitterIndex] != null)
		{	
			emitters[randomEmitterIndex].emit = true;	
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 3.0f));
			emitters[randomEmitterIndex].emit = false;
		}
	}	
	
	void Update() 
	{
		
	}
}
