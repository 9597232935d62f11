using System.Collections.Generic;
using UnityEngine;

namespace DalraRo.ObjectPooling.Examples
{
    /// <summary>
    /// The example scene's list of pooled prefabs.
    /// </summary>
    public class PoolerExample : MonoBehaviour
    {
        public List<GameObject> prefabs = new List<GameObject>();
    }
}
