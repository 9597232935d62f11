/*
 * Despawns this object into ItemPool only when that pool reports it spawned.
 */
using PathologicalGames;
using UnityEngine;

public class DestroyWarning : MonoBehaviour
{
    public void Destroy()
    {
        if (PoolManager.Pools["ItemPool"].IsSpawned(transform))
        {
            PoolManager.Pools["ItemPool"].Despawn(transform);
        }
    }
}
