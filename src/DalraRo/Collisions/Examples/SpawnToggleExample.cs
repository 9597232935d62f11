/*
 * Sets spawner.enabled to the attached Toggle's new value each time the toggle changes.
 */
using DalraRo.Auxiliary;
using DalraRo.Extensions;
using UnityEngine.UI;

namespace DalraRo.Collisions.Examples {
    [UnityEngine.RequireComponent(typeof(Toggle))]
    public class SpawnToggleExample : UnityEngine.MonoBehaviour {

        public PrefabSpawner spawner;

        private void Awake() {
            Toggle toggle = GetComponent<Toggle>();
            toggle.onValueChanged.AddListener((v)=>{
                spawner.enabled = v;
            });
        }
    }

}
