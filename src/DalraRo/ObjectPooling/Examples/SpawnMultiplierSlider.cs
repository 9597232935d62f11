/*
 * Binds a slider to spawner.multiplier. The slider starts at the current value, and each change
 * writes back a truncated int, so 3.9 becomes 3.
 */
using UnityEngine;
using UnityEngine.UI;

using DalraRo.Auxiliary;

namespace DalraRo.ObjectPooling.Examples
{
    [RequireComponent(typeof(Slider))]
    public class SpawnMultiplierSlider : MonoBehaviour
    {
        public PrefabSpawner spawner;

        void Start()
        {
            Slider slider = GetComponent<Slider>();
            slider.value = spawner.multiplier;
            slider.onValueChanged.AddListener(v => spawner.multiplier = (int)v);
        }
    }
}
