using System.Collections.Generic;
using DalraRo.ObjectPooling;
using UnityEngine;

namespace DalraRo.Auxiliary
{
    /// <summary>
    /// While enabled, every threshold seconds spawns multiplier instances of each prefab through
    /// the pooler, at its own position.
    /// </summary>
    public class PrefabSpawner : MonoBehaviour
    {
        public List<GameObject> prefabs = new List<GameObject>();
        public float threshold = 1f;
        public int multiplier = 1;

        private float _elapsed;

        private void Update()
        {
            _elapsed += Time.deltaTime;
            if (_elapsed + 1e-4f < threshold)
            {
                return;
            }
            _elapsed = 0f;
            foreach (GameObject prefab in prefabs)
            {
                for (int i = 0; i < multiplier; i++)
                {
                    GameObjectPooler.Spawn(prefab, null).transform.position = transform.position;
                }
            }
        }
    }
}
