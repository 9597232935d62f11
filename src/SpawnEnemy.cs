/*
 * Starts wave FreeTurn1 at this transform forever: first after timeWait plus timeSpawn seconds,
 * then every timeSpawn seconds, until the GameObject is deactivated or destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using ZenveZa;
using ZenveZa.Demo;
using UnityEngine;

public class SpawnEnemy : MonoBehaviour
{
	public float timeWait;
	public float timeSpawn = 3.5f;
	private Transform thisTrans;

	void Start()
	{
		thisTrans = transform;
		StartCoroutine(Spawn());
	}

	IEnumerator Spawn()
	{
		yield return new WaitForSeconds(timeWait);
		StartCoroutine(LoopSpawn());
	}

	IEnumerator LoopSpawn()
	{
		while (true)
		{
			yield return new WaitForSeconds(timeSpawn);
			SgkSingleton<FreeWave>.Instance.StartTurn("FreeTurn1", thisTrans);
		}
	}
}
