/*
 * Tracks the health of one boss child that takes hits from player bullets, and handles its death.
 * SetupHPBossChild gives it health before any damage counts. Damage comes from trigger contact
 * with bullets tagged PlayerBullet or from a parsed skill name, and both go through HitBullet. On
 * death the child hides itself and decrements the live-child count it shares with the boss
 * controller. It then fires its own death event, plus the group event once no children remain, and
 * spawns an explosion and pooled drops.
 */
using UnityEngine;
using PathologicalGames;
using ZenveZa;
using UnityEngine.Events;
using Sirenix.OdinInspector;

namespace NewBoss
{
    public class BossChildController : MonoBehaviour
    {
        [BoxGroup("Base Controller Class", true, true)]
        public BossController bossController;

        [BoxGroup("Spawn Behavior", true, true)]
        public GameObject prefabExplosion;
        [BoxGroup("Spawn Behavior")]
        public int countSpawnStar;
        [BoxGroup("Spawn Behavior")]
        public Transform prefabStarSpawned;
        [BoxGroup("Spawn Behavior")]
        public Transform prefabItemSpawned;

        public UnityEvent _eventDeadSelf;
        public UnityEvent _eventDeadGroupChildActive;

        private int HPBossChild;
        private int damageSkill;

        private SgkBullet sgkBullet;

        /// <summary>
        /// Zero is raised to 1, so a zero-damage hit cannot kill a fresh child; negative values
        /// pass through unchanged.
        /// </summary>
        public void SetupHPBossChild(int inputHP)
        {
            if (inputHP.Equals(0))
            {
                inputHP = 1;
            }
            this.HPBossChild = inputHP;
        }

        private void OnEnable()
        {
        }

        private void OnDisable()
        {
        }

        private void GetDamageSkill(string inputNameSkill)
        {
            // Reads the first seven characters as the damage amount, for example a name starting
            // with 0000025 deals 25; a non-numeric prefix deals 0 damage.
            if (int.TryParse(inputNameSkill.Substring(0, 7), out damageSkill))
            {
                HitBullet(damageSkill);
            }
            else
            {
                HitBullet(0);
            }
        }

        private void HitBullet(int damage)
        {
            // The child deactivates itself on death, so any later hit returns here and the death
            // steps run only once.
            if (!this.gameObject.activeInHierarchy)
                return;

            HPBossChild -= damage;

            if (HPBossChild <= 0)
            {
                this.gameObject.SetActive(false);

                CheckTarticalBossChild();
                _eventDeadSelf.Invoke();
                Fu.SpawnExplosion(prefabExplosion, transform.position, Quaternion.identity);
                if (prefabStarSpawned != null)
                {
                    for (int i = 0; i < countSpawnStar; i++)
                    {
                        PoolManager.Pools["ItemPool"].Spawn(prefabStarSpawned, transform.position, Quaternion.identity);
                    }
                }
                if (prefabItemSpawned != null)
                {
                    PoolManager.Pools["ItemPool"].Spawn(prefabItemSpawned, transform.position, Quaternion.identity);
                }
            }
        }

        private void CheckTarticalBossChild()
        {
            // All children of the boss share this counter; the group event fires when this child
            // brings it to zero or below.
            this.bossController.CountBossChildActive--;
            if (this.bossController.CountBossChildActive <= 0)
            {
                _eventDeadGroupChildActive.Invoke();
            }
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            if (col.CompareTag("PlayerBullet"))
            {
                sgkBullet = col.GetComponent<SgkBullet>();
                HitBullet((int)sgkBullet.power);
                sgkBullet.Explosion();
            }
        }

        [Button(ButtonSizes.Medium)]
        void TestDamage()
        {
            HitBullet(10);
        }
    }
}
