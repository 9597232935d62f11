// Stand-in for Uni Bullet Hell's UbhObjectPool: hands out copies of bullet prefabs (under the pool,
// placed, active), takes them back inactive and reuses them.
using System.Collections.Generic;
using UnityEngine;

public class UbhObjectPool : UbhSingletonMonoBehavior<UbhObjectPool>
{
    readonly Dictionary<UbhBullet, GameObject> prefabOf = new Dictionary<UbhBullet, GameObject>();
    readonly List<UbhBullet> released = new List<UbhBullet>();

    /// <summary>A released copy of the prefab (unless forceInstantiate) or a new one, at position, active.</summary>
    public UbhBullet GetBullet(GameObject goPrefab, Vector3 position, bool forceInstantiate = false)
    {
        if (goPrefab == null) return null;
        released.RemoveAll(b => b == null);
        UbhBullet bullet = forceInstantiate ? null : released.Find(b => prefabOf[b] == goPrefab);
        if (bullet != null)
        {
            released.Remove(bullet);
            bullet.transform.position = position;
            bullet.transform.rotation = goPrefab.transform.rotation;
            bullet.gameObject.SetActive(true);
            return bullet;
        }
        GameObject copy = Instantiate(goPrefab, position, goPrefab.transform.rotation, transform);
        bullet = copy.GetComponent<UbhBullet>();
        if (bullet == null) bullet = copy.AddComponent<UbhBullet>();
        prefabOf[bullet] = goPrefab;
        copy.SetActive(true);
        return bullet;
    }

    /// <summary>Deactivates the bullet and keeps it for reuse (destroys it when destroy).</summary>
    public void ReleaseBullet(UbhBullet bullet, bool destroy = false)
    {
        if (bullet == null) return;
        if (destroy)
        {
            prefabOf.Remove(bullet);
            released.Remove(bullet);
            Destroy(bullet.gameObject);
            return;
        }
        bullet.gameObject.SetActive(false);
        if (prefabOf.ContainsKey(bullet) && !released.Contains(bullet)) released.Add(bullet);
    }
}
