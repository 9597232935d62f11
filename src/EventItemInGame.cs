/*
 * A collectible that, when it touches the player and the event system is initialized, plays the
 * pickup sound and effect and raises the event item count.
 */
using DG.Tweening;
using UnityEngine;
using ZenveZa;
using Elite.Data;
using UnityEngine.Events;
using Sirenix.OdinInspector;
using ZenveZa.QuickAccess;
using UniRx;

public class EventItemInGame : Stars
{
    
    public override void OnItemHitPlayer() {
        if (EventInit.IsInitialized)
        {
            SoundBase._instance.PlayOne(SoundBase._instance.PichUpStar, 0.3f);
            Player.State.PlayFX();
            EventInit.Instance.CurrentEventItem++;
        }
    }
}
