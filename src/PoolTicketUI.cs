/*
 * Singleton that spawns ticket images for the normal box, epic box and lucky wheel from the
 * "PoolTicketUI" pool under each one's parent. Each clone copies its template's anchors and
 * anchored position, is activated, and is set inactive 1.1 seconds later through MEC
 * Timing.CallDelayed.
 */
using MEC;
using PathologicalGames;
using UnityEngine;
using  ZenveZa;


public class PoolTicketUI : SgkSingleton<PoolTicketUI>
{   
    public RectTransform transformTicketNormalBox;
    public RectTransform transformTicketEpicBox;
    public RectTransform transformTicketLuckyWheel;


    public Transform parentNormalBox;
    public Transform parentEpicBox;
    public Transform parentLuckyWheel;

    private string namePool = "PoolTicketUI";
    /// <summary>
    /// Seconds a spawned ticket stays visible before it is set inactive.
    /// </summary>
    private float timeDurationSetActiveFalse = 1.1f;

    /// <summary>
    /// Scale is reset to one and the anchors and anchored position are copied from the template, so
    /// the clone sits where the template does in its parent's layout.
    /// </summary>
    private Transform SpawnUI(RectTransform objSpawn, Transform parrentStore)
    {
        var clone = PoolManager.Pools[namePool].Spawn(objSpawn, parrentStore).GetComponent<RectTransform>();
        clone.localScale = Vector3.one;
        clone.anchoredPosition3D = objSpawn.anchoredPosition3D; 
        clone.anchorMax = objSpawn.anchorMax;
        clone.anchorMin = objSpawn.anchorMin;

        return clone;
    }


    public void SpawnTicketNormalBox()
    {
        var ticket = SpawnUI(transformTicketNormalBox, parentNormalBox);
        ticket.gameObject.SetActive(true);
        Timing.CallDelayed(timeDurationSetActiveFalse, () => { ticket.gameObject.SetActive(false);});
    }

    public void SpawnTicketEpicBox()
    {
        var ticket = SpawnUI(transformTicketEpicBox, parentEpicBox);
        ticket.gameObject.SetActive(true);
        Timing.CallDelayed(timeDurationSetActiveFalse, () => { ticket.gameObject.SetActive(false);});
    }

    public void SpawnTicketLuckyWheel()
    {
        var ticket = SpawnUI(transformTicketLuckyWheel, parentLuckyWheel);
        ticket.gameObject.SetActive(true);
        Timing.CallDelayed(timeDurationSetActiveFalse, () => { ticket.gameObject.SetActive(false);});
    }
}
