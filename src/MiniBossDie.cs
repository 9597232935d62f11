/*
 * On each enable it plays its Animation, then after 1.2 seconds spawns the explosion at its
 * position and despawns itself to EnemyPool.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class MiniBossDie : MonoBehaviour
{
	public GameObject Explose;
	public Animation anim;

	void OnEnable()
	{
		anim.Play();
		StartCoroutine(Die());
	}

	IEnumerator Die()
	{
		yield return new WaitForSeconds(1.2f);
		PoolManager.Pools["ExplosionPool"].Spawn(Explose, transform.position, Quaternion.identity);
		PoolManager.Pools["EnemyPool"].Despawn(transform);
	}
}
