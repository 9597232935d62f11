using System.Collections;
using DalraRo.ObjectPooling;
using UnityEngine;

namespace DalraRo.Auxiliary
{
    /// <summary>
    /// Hands its object back to the pooler lifeTime seconds after it was last enabled; without a
    /// lifetime set it stays.
    /// </summary>
    public class AutoDestruction : MonoBehaviour
    {
        public float lifeTime = float.PositiveInfinity;

        private void OnEnable()
        {
            StartCoroutine(RecycleLater());
        }

        private IEnumerator RecycleLater()
        {
            yield return new WaitForSeconds(lifeTime);
            GameObjectPooler.Recycle(gameObject);
        }
    }
}
