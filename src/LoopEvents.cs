/*
 * Plays a timed sequence of inspector entries on one MEC coroutine. Each entry waits its delay,
 * then invokes its event. StartLoopData kills any running sequence first, fires the start event,
 * then launches the timer, which stops if this GameObject is destroyed. keyLoop picks the mode: a
 * positive value plays that many entries once, a negative value cycles through all entries
 * forever, and zero does nothing.
 */
using MEC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class LoopEvents : MonoBehaviour
{
    [TabGroup("Event Behavior")]
    public int keyLoop;
    [TabGroup("Event Behavior")]
    public UnityEvent eventStartLoopData; // EVENT Start loop from data
    [TabGroup("Event Behavior")] 
    public UnityEvent eventKillLoopData; // EVENT Kill loop from data

    [TabGroup("Loop Data")] 
    public LoopData[] loopDatas;

    int countLoopDatas;

    /// <summary>
    /// Static, so every instance uses the same tag, and KillLoopData on any one component stops the
    /// tagged loops of all LoopEvents objects.
    /// </summary>
    public static string tagCoroutine = "LoopData";

    #region SETUP

    private void Awake()
    {
        countLoopDatas = loopDatas.Length;
    }

    #endregion

    #region BUTTON STATE

    [Button]
    public void StartLoopData()
    {
        KillLoopData();
        eventStartLoopData.Invoke();
        Timing.RunCoroutine(_TimerRunLoopData().CancelWith(gameObject), tagCoroutine);
    }

    [Button]
    public void KillLoopData()
    {
        eventKillLoopData.Invoke();
        Timing.KillCoroutines(tagCoroutine);
    }

    #endregion

    #region TIMER

    IEnumerator<float> _TimerRunLoopData()
    {
        if(keyLoop > 0)
        {
            for(int i = 0; i < keyLoop; i++)
            {
                LoopData lp = loopDatas[i];
                yield return Timing.WaitForSeconds(lp.delay);
                lp.eventFired.Invoke();
            }
        }
        else if (keyLoop < 0)
        {
            int indexLoopData = 0;

            while (true)
            {
                LoopData lp = loopDatas[indexLoopData];
                yield return Timing.WaitForSeconds(lp.delay);
                lp.eventFired.Invoke();

                indexLoopData += 1;

                // Wraps to the first entry after the last one. With three entries the order is 0,
                // 1, 2, 0, 1, and so on.
                if (indexLoopData.Equals(countLoopDatas))
                {
                    indexLoopData = 0;
                }
            }
        }
    }

    #endregion

    #region LOOP DATA

    [System.Serializable] public class LoopData
    {
        public float delay;
        public UnityEvent eventFired;
    }

    #endregion
}
