/*
 * Subtracts damage from currentHP. At zero or below it dies as a player kill and plays Explose;
 * otherwise it plays vacham, both at volume 0.2.
 */
using ZenveZa;
using UnityEngine;

public class BaseBoss1943 : BaseEnemy
{
    public override void OnTakeDamage(int damage)
    {
        currentHP -= damage;
        if (currentHP <= 0)
        {
            Die(EnemyKilledBy.Player);
            SoundBase._instance.PlayOne(SoundBase._instance.Explose, 0.2f);
        }
        else
        {

            SoundBase._instance.PlayOne(SoundBase._instance.vacham, 0.2f);
        }
    }
}
