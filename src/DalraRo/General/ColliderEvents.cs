/*
 * Declares concrete, serializable UnityEvent subclasses carrying a Collider or Collider2D, so the
 * Inspector can display and store them.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DalraRo.General{

    [System.Serializable]
    public class ColliderEvent : UnityEvent<Collider>{}

    [System.Serializable]
    public class ColliderEvent2D : UnityEvent<Collider2D>{}

}
