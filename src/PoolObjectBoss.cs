/*
 * Pre-creates 50 pooled bullets on Awake. Inspector buttons spawn one bullet or recycle this
 * GameObject through GameObjectPooler.
 */
using DalraRo.ObjectPooling;
using UnityEngine;
using Sirenix.OdinInspector;

public class PoolObjectBoss : MonoBehaviour
{
    public GameObject bullet;

    [Button]
    void Awake()
    {
        GameObjectPooler.Prefabricate(bullet, 50);
    }

    [Button]
    void Spawn()
    {
        GameObjectPooler.Spawn(bullet, null);
    }

    [Button]
    void DeSpawn()
    {
        GameObjectPooler.Recycle(gameObject);
    }
}
