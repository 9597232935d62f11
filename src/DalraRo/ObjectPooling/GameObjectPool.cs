/*
 * Keeps the instances of one prefab in two lists. Pop moves an instance to the active list and
 * hands it out, and Inactivate moves it back to the inactive list. Prefabricate fills the inactive
 * list ahead of time. Create places new instances under the parent only when setParent was given,
 * and with setParent Inactivate also moves returned instances back under that parent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DalraRo.ObjectPooling
{
    /// <summary>
    /// The instances of one prefab: active ones handed out, inactive ones kept for reuse (under the
    /// pool's parent when setParent).
    /// </summary>
    public class GameObjectPool
    {
        private readonly GameObject _prefab;
        private readonly Transform _parent;
        private readonly bool _setParent;
        private readonly List<GameObject> _active = new List<GameObject>();
        private readonly List<GameObject> _inactive = new List<GameObject>();

        public GameObjectPool(GameObject prefab, Transform parent, bool setParent)
        {
            _prefab = prefab;
            _parent = parent;
            _setParent = setParent;
        }

        public IEnumerable<GameObject> ActiveInstances
        {
            get { return _active; }
        }

        public IEnumerable<GameObject> InactiveInstances
        {
            get { return _inactive; }
        }

        public void Prefabricate(int count)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject instance = Create();
                instance.SetActive(false);
                _inactive.Add(instance);
            }
        }

        /// <summary>
        /// An inactive instance, activated, or a new one when none is left.
        /// </summary>
        public GameObject Pop()
        {
            // Instances destroyed while inactive compare equal to null, so they are dropped here
            // and Pop never reactivates a destroyed object.
            _inactive.RemoveAll(instance => instance == null);
            GameObject popped;
            if (_inactive.Count > 0)
            {
                // Taking the last entry reuses the most recently inactivated instance first, and
                // removing it shifts no other element.
                popped = _inactive[_inactive.Count - 1];
                _inactive.RemoveAt(_inactive.Count - 1);
            }
            else
            {
                popped = Create();
            }
            _active.Add(popped);
            popped.SetActive(true);
            return popped;
        }

        public void Inactivate(GameObject instance, Action<GameObject> onInactivated = null)
        {
            instance.SetActive(false);
            if (_setParent)
            {
                instance.transform.SetParent(_parent);
            }
            _active.Remove(instance);
            // Without this check, an instance inactivated twice would be listed twice, and two
            // Pops could hand out the same object.
            if (!_inactive.Contains(instance))
            {
                _inactive.Add(instance);
            }
            onInactivated?.Invoke(instance);
        }

        public bool Contains(GameObject instance)
        {
            // A linear scan of both lists; GameObjectPooler.Recycle calls this on every pool to
            // find the owner of an instance.
            return _active.Contains(instance) || _inactive.Contains(instance);
        }

        private GameObject Create()
        {
            return _setParent ? Object.Instantiate(_prefab, _parent) : Object.Instantiate(_prefab);
        }
    }
}
