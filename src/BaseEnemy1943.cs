/*
 * Applies hits the same way: damage lowers currentHP. A result of zero or less calls Die as a
 * player kill with the Explose clip, and any other hit plays vacham.
 */
using DG.Tweening;
using ZenveZa;
using UnityEngine;

public class BaseEnemy1943 : BaseEnemy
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
