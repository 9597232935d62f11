/*
 * Spawns gold pickups from the ItemPool pool where enemies and bosses die, with random counts
 * taken from DropMode. A coroutine chain started in Start waits two seconds, then resets the round
 * counter every secondToRecyle seconds until Exit sets the stop flag and stops all coroutines.
 * Boss drops are trimmed so the gold counted in one round stays within maxInRound.
 */
using System.Collections;
using PathologicalGames;
using Sirenix.OdinInspector;
using UnityEngine;
using Random = UnityEngine.Random;

public class DropGoldHandler : PersistentSingleton<DropGoldHandler>
{
    public enum ObjectDropper
    {
        Enemy,
        Boss
    }

    public DropMode mode;
    public GameObject goldPrefab;

    private int _counterGoldRoutine;
    private bool _flagStopRoutine;
    private bool _isBossDrop;

    public void Starting()
    {
        War.Logger.Log("Starting GOLD Routine");
        _flagStopRoutine = false;
        _counterGoldRoutine = 0;
        StartLoopRoutine();
    }

    public void Exit()
    {
        War.Logger.Log("Stop GOLD Routine");
        _flagStopRoutine = true;
        _counterGoldRoutine = 0;
        StopAllCoroutines();
    }

    public void DropGold(Vector3 position, ObjectDropper dropper = ObjectDropper.Enemy)
    {
        int numberGoldDrop = 0;
        switch (dropper)
        {
            case ObjectDropper.Enemy:
                _isBossDrop = false;
                // Unity's integer Random.Range leaves out its upper bound, hence the +1: with the
                // defaults an enemy drops 1 or 2 gold.
                numberGoldDrop = Random.Range(mode.minDropEach, mode.maxDropEach + 1);
                break;
            case ObjectDropper.Boss:
                _isBossDrop = true;
                numberGoldDrop = Random.Range(mode.minBossDrop, mode.maxBossDrop + 1);
                break;
            default:
                break;
        }

        if (_isBossDrop)
        {
            // Only boss drops count toward the round limit; for example, counter 18, roll 5 and
            // limit 20 give 2 coins, and at 20 nothing spawns.
            if (_counterGoldRoutine + numberGoldDrop > mode.maxInRound)
            {
                numberGoldDrop = mode.maxInRound - _counterGoldRoutine;
                if (numberGoldDrop <= 0) return;
            }

            _counterGoldRoutine += numberGoldDrop;
        }

        for (int i = 0; i < numberGoldDrop; i++)
        {
            PoolManager.Pools["ItemPool"].Spawn(goldPrefab, position, Quaternion.identity);
        }
    }

    private void StartLoopRoutine()
    {
        if (!_flagStopRoutine)
            StartCoroutine(Routine());
    }

    IEnumerator Routine()
    {
        yield return new WaitForSeconds(2);
        StartCoroutine(Loop());
    }

    IEnumerator Loop()
    {
        // This reset at the start of each cycle makes the boss limit apply to each secondToRecyle
        // window.
        _counterGoldRoutine = 0;
        if (_flagStopRoutine)
        {
            StopCoroutine(Loop());
            yield break;
        }

        yield return new WaitForSeconds(mode.secondToRecyle);
        War.Logger.Log("New Routine arrive");
        StopCoroutine(Loop());
        // Each cycle starts a new Loop coroutine until _flagStopRoutine is set.
        StartCoroutine(Loop());
    }

    private void Start()
    {
        Starting();
    }

    private void Update()
    {
    }
}

[System.Serializable]
public class DropMode
{
    [Range(0, 2)] public int minDropEach = 1;
    [Range(1, 3)] public int maxDropEach = 2;
    [Range(1, 5)] public int minBossDrop = 3;
    [Range(3, 15)] public int maxBossDrop = 5;
    [Range(10, 100)] public int maxInRound = 20;
    [Range(5, 60)] public float secondToRecyle = 20;
}
