/*
 * Lets animation clips fire inspector-configured events by index: each entry pairs an index with a
 * UnityEvent, and FireEventByIndex looks the index up and invokes that event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AnimationEvents : MonoBehaviour
{
    [System.Serializable]
    public class EventManager
    {
        public int index;
        public UnityEvent eventFired;
    }

    public List<EventManager> events;

    /// <summary>
    /// Invokes only the first entry whose index matches; if no entry matches, nothing happens.
    /// </summary>
    public void FireEventByIndex(int index)
    {
        foreach(EventManager e in events)
        {
            if(e.index.Equals(index))
            {
                e.eventFired.Invoke();
                return;
            }
        }
    }

    public void TestDebug(string input)
    {
        War.Logger.Log(input);
    }
}
