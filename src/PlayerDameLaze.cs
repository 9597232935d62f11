/*
 * Subscribes to every LineBasedLaser present when Start runs, switches each one on and aims it at
 * this object. Each hit on this object deals 5 damage to m_BaseEnemy while its HP is above zero. A
 * hit that arrives at zero HP unsubscribes from and switches off all those lasers.
 */
using System.Linq;
using ZenveZa;
using TwoDLaserPack;
using UnityEngine;

public class PlayerDameLaze : EnemyHit
{
    public LineBasedLaser[] allLasersInScene;
    
    private void Start()
    {
        allLasersInScene = FindObjectsOfType<LineBasedLaser>();
        if (allLasersInScene.Any())
        {
            foreach (var laze in allLasersInScene)
            {
                laze.OnLaserHitTriggered += LaserOnOnLaserHitTriggered;
                laze.SetLaserState(true);
                laze.targetGo = gameObject;
            }
        }
    }

    private void LaserOnOnLaserHitTriggered(RaycastHit2D hitInfo)
    {
        // Lasers report hits on any collider, so only hits on this object count.
        if (hitInfo.collider.gameObject == gameObject)
        {
            if (m_BaseEnemy.currentHP > 0)
            {
                m_BaseEnemy.OnTakeDamage(5);
            }
            else
            {
                foreach (var laze in allLasersInScene)
                {
                    laze.OnLaserHitTriggered -= LaserOnOnLaserHitTriggered;
                    laze.SetLaserState(false);
                }
            }
        }
    }
}
