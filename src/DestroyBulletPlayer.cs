using UnityEngine;
using War;

public class DestroyBulletPlayer : MonoBehaviour
{
    public string tagBulletPlayer = "PlayerBullet";
    
    /// <summary>
    /// Bullets are deactivated rather than destroyed, and only colliders with the player bullet tag
    /// and an SgkBullet component are affected.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag(tagBulletPlayer))
        {
            var bullet = col.GetComponent<ZenveZa.SgkBullet>();
            if (bullet != null)
            {
                bullet.gameObject.SetActive(false);
            }
        }
    }
}
