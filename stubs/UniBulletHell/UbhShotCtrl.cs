// Stand-in for Uni Bullet Hell's UbhShotCtrl: fires its shot list in order, one bullet an entry from
// UbhObjectPool at its position, each followed by the entry's m_afterDelay; the list repeats with
// m_loop. With m_startOnAwake it starts m_startOnAwakeDelay seconds after each OnEnable.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UbhShotCtrl : MonoBehaviour
{
    [Serializable]
    public class ShotInfo
    {
        public GameObject m_bulletPrefab;
        public float m_afterDelay;
    }

    public bool m_startOnAwake = true;
    public float m_startOnAwakeDelay = 1f;
    public bool m_loop = true;
    public List<ShotInfo> m_shotList = new List<ShotInfo>();

    Coroutine shotRoutine, startRoutine;

    public bool shooting => shotRoutine != null && Engine.coroutines.Contains(shotRoutine);

    void OnEnable()
    {
        if (m_startOnAwake) startRoutine = StartCoroutine(StartLater());
    }

    IEnumerator StartLater()
    {
        yield return new WaitForSeconds(m_startOnAwakeDelay);
        startRoutine = null;
        StartShotRoutine();
    }

    /// <summary>Starts firing now, unless already firing (a pending delayed start is dropped).</summary>
    public void StartShotRoutine()
    {
        if (shooting) return;
        if (startRoutine != null) StopCoroutine(startRoutine);
        startRoutine = null;
        shotRoutine = StartCoroutine(Shots());
    }

    public void StopShotRoutine()
    {
        if (startRoutine != null) StopCoroutine(startRoutine);
        if (shotRoutine != null) StopCoroutine(shotRoutine);
        startRoutine = shotRoutine = null;
    }

    IEnumerator Shots()
    {
        do
        {
            float round = 0f;
            foreach (ShotInfo shot in m_shotList.ToArray())
            {
                if (shot == null) continue;
                if (shot.m_bulletPrefab != null) UbhObjectPool.instance.GetBullet(shot.m_bulletPrefab, transform.position);
                round += shot.m_afterDelay;
                if (shot.m_afterDelay > 0f) yield return new WaitForSeconds(shot.m_afterDelay);
            }
            if (round <= 0f) yield return null;
        } while (m_loop && m_shotList.Count > 0);
    }
}
