using System;
using System.Globalization;
using BayatGames.SaveGamePro;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// The live event of EventModeConfigSheet row 0, when there is one: the items collected, kept as
/// "CurrentEventItem", and the items enemies drop while it runs.
/// </summary>
public class EventInit : PersistentSingleton<EventInit>
{
    private const string KEY_CURRENT_ITEM = "CurrentEventItem";

    public static bool IsInitialized;

    public static event Action<int> OnCurrentItemChange;

    public Transform eventItemPrefab;

    public int CurrentEventItem
    {
        get { return SaveGame.Load<int>(KEY_CURRENT_ITEM, 0); }
        set
        {
            SaveGame.Save<int>(KEY_CURRENT_ITEM, value);
            OnCurrentItemChange?.Invoke(value);
        }
    }

    /// <summary>
    /// True when now lies outside the event's start and end.
    /// </summary>
    public bool TimedOutEvent
    {
        get
        {
            EventModeConfigSheet config = EventModeConfigSheet.Get(0);
            DateTime now = DateTime.Now;
            return now < DateTime.Parse(config.startTime, CultureInfo.InvariantCulture) || now > DateTime.Parse(config.endTime, CultureInfo.InvariantCulture);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (_instance == this)
        {
            IsInitialized = EventModeConfigSheet.GetDictionary().ContainsKey(0);
        }
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            IsInitialized = false;
        }
    }

    public void DropItem(Vector3 position)
    {
        if (TimedOutEvent)
        {
            return;
        }
        PoolManager.Pools["ItemPool"].Spawn(eventItemPrefab, position, Quaternion.identity, null);
    }

    public void BossDropOutItem(Vector3 position)
    {
        DropItem(position);
    }
}
