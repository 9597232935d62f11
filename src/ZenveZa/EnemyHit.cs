/*
 * Routes 2D trigger contacts into the linked enemy. A DeadZone removes it without player rewards,
 * player bullets deal their power and explode, and rockets deal damage only when a RocketExplosion
 * component is found.
 */
using UnityEngine;

namespace ZenveZa
{
    public class EnemyHit: MonoBehaviour
    {
        public BaseEnemy m_BaseEnemy;

        protected virtual void OnTriggerEnter2D(Collider2D col)
        {
            if (col.CompareTag("DeadZone"))
            {
                m_BaseEnemy.Die(EnemyKilledBy.DeadZone);
            }
            else if(col.CompareTag("PlayerBullet"))
            {
                var bullet = col.GetComponent<SgkBullet>();
                // Power is truncated to int, so 2.7 deals 2.
                m_BaseEnemy.OnTakeDamage((int)bullet.power);
                bullet.Explosion();
            }
            else if (col.CompareTag("Rocket"))
            {
                var rocket = col.GetComponent<RocketExplosion>();
                if(rocket)
                    m_BaseEnemy.OnTakeDamage((int)rocket.Power);
            }
        }
    }
}
