/*
 * Caches its transform in Awake. On request it hands DoActionEveryTime a callback that starts wave
 * FreeTurn1 or FreeTurn2 at this ship every timeDelay seconds, and DropStar drops gold here.
 */
using ZenveZa;
using ZenveZa.Demo;
using UnityEngine;

public class SpatEnemy : GunShip
{
	public float timeDelay = 4f;

	void Awake()
	{
		thisTrans = transform;
	}

	public void SpawnEnemy()
	{
		this.DoActionEveryTime(timeDelay, () =>
		{
			SgkSingleton<FreeWave>.Instance.StartTurn("FreeTurn1", thisTrans);
		});
	}

	public void SpawnEnemy2()
	{
		this.DoActionEveryTime(timeDelay, () =>
		{
			SgkSingleton<FreeWave>.Instance.StartTurn("FreeTurn2", thisTrans);
		});
	}

	public void DropStar(GameObject Star)
	{
		PersistentSingleton<DropGoldHandler>.Instance.DropGold(thisTrans.position,
			DropGoldHandler.ObjectDropper.Enemy);
	}
}
