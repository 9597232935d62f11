/*
 * Starting a wave only waits timeWait seconds, 2.5 by default, and then asks the level manager for
 * the next wave.
 */
using System.Collections;
using UnityEngine;
using ZenveZa;

public class NextWave : WaveManager
{

    [SerializeField]
    private float timeWait = 2.5f;

    public override void StartWave()
    {
        StartCoroutine("AuToNextWave");
    }

    IEnumerator AuToNextWave()
    {
        yield return new WaitForSeconds(timeWait);
        LevelManagerCore.Instance.NextWave();
    }
}
