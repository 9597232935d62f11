/*
 * Bullets not tagged PlayerBullet join PlayerAttack.onScreenBulletList while enabled and leave it
 * when disabled; Explosion passes explosionPrefab and the bullet's position to Fu.SpawnExplosion,
 * then releases its UbhBullet to UbhObjectPool.instance.
 */
using UnityEngine;

namespace ZenveZa
{
    /// <summary>
    /// The damage of a bullet (beside its UbhBullet) and its explosion.
    /// </summary>
    public class SgkBullet : MonoBehaviour
    {
        public float power;
        public GameObject explosionPrefab;

        void OnEnable()
        {
            if (!CompareTag("PlayerBullet")) PlayerAttack.onScreenBulletList.Add(this);
        }

        void OnDisable()
        {
            PlayerAttack.onScreenBulletList.Remove(this);
        }

        public UbhBullet GetBullet()
        {
            return GetComponent<UbhBullet>();
        }

        public void Explosion()
        {
            Fu.SpawnExplosion(explosionPrefab, transform.position);
            UbhObjectPool.instance.ReleaseBullet(GetBullet());
        }
    }
}
