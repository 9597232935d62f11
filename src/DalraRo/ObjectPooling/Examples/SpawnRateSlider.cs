/*
 * Binds a slider to spawner.threshold. The slider starts at the current value, and each change
 * writes the float back unrounded.
 */
using UnityEngine;
using UnityEngine.UI;

using DalraRo.Auxiliary;

namespace DalraRo.ObjectPooling.Examples
{
    [RequireComponent(typeof(Slider))]
    public class SpawnRateSlider : MonoBehaviour
    {
        public PrefabSpawner spawner;

        void Start()
        {
            Slider slider = GetComponent<Slider>();
            slider.value = spawner.threshold;
            slider.onValueChanged.AddListener(v => spawner.threshold = v);
        }
    }
}
