/*
 * Applies the slider value as lifeTime on the AutoDestruction component of each prefab in
 * poolerController. It also applies the value to every instance already in that prefab's pool.
 * Prefabs are set once in Awake, so instances created later copy the value. On each change, both
 * the prefabs and the existing active and inactive instances are updated.
 */
using UnityEngine;
using UnityEngine.UI;

using DalraRo.Auxiliary;
using DalraRo.Extensions;

namespace DalraRo.ObjectPooling.Examples
{
    /// <summary>
    /// Controls the <see cref="AutoDestruction.lifeTime"/> of the pooled instance prefabs through a slider in the scene.
    /// </summary>
    [RequireComponent(typeof(Slider))]
    public class LifeTimeSlider : MonoBehaviour
    {
        public PoolerExample poolerController;


        void Awake()
        {
            Slider lifeTimeSlider = GetComponent<Slider>();
            poolerController.prefabs.ForEach(prefab => SetLifeTime(prefab, lifeTimeSlider.value));

            lifeTimeSlider.onValueChanged.AddListener(v => poolerController.prefabs.ForEach(prefab =>
            {
                SetLifeTime(prefab, v);
                // A prefab may have no pool yet; then only the prefab itself is updated.
                if (GameObjectPooler.TryGetPoolForPrefab(prefab, out GameObjectPool pool))
                {
                    pool.InactiveInstances.ForEach(instance => SetLifeTime(instance, v));
                    pool.ActiveInstances.ForEach(instance => SetLifeTime(instance, v));
                }
            }));
        }
        private void SetLifeTime(GameObject go, float lifeTime)
        {
            AutoDestruction ad = go.GetComponent<AutoDestruction>();
            // Objects without AutoDestruction are left unchanged.
            if (ad != null) ad.lifeTime = lifeTime;
        }
    }
}
