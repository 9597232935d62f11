/*
 * Builds a snapshot of the current event. The event name is fixed, and the item count is read from
 * EventInit only when that singleton is initialized; otherwise it stays 0.
 */
using System;

[Serializable]
public class EventInfo
{
    public int totalMedal;
    public string eventName;
    public int numItems;

    public static EventInfo GetCurentEventInfo()
    {
        EventInfo eventInfo = new EventInfo();

        eventInfo.eventName = "special_aug_2019";
        if (PersistentSingleton<EventInit>.Initialized)
        {
            UnityEngine.Debug.Log("Event init");

            eventInfo.numItems = PersistentSingleton<EventInit>.Instance.CurrentEventItem;
        }

        return eventInfo;
    }
}
