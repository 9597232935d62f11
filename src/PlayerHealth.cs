using Elite.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZenveZa;
using ZenveZa.QuickAccess;

/// <summary>
/// The plane's hit box ("BulletCheck"): enemy bullets cost their power; at 0 the plane is gone and
/// the backup popup opens.
/// </summary>
public class PlayerHealth : APlayerHealth
{
    private bool _dead;

    private void Start()
    {
        if (SceneManager.GetActiveScene().name != "Demo")
        {
            maxHP = UpgradeFuelSheet.Get(UpgradePlayer.GetIndexLevelOfUpgrade(UpgradeKind.Fuel)).Hp;
        }
        CurrentHP = maxHP;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        var bullet = col.GetComponent<SgkBullet>();
        if (bullet == null || col.CompareTag("PlayerBullet") || _dead)
        {
            return;
        }
        CurrentHP -= (int)bullet.power;
        bullet.Explosion();
        if (CurrentHP <= 0)
        {
            _dead = true;
            Player.State.DestroyWingman();
            Player.State.DestroyCallback();
            Destroy(Player.transform.gameObject);
            FindObjectOfType<CallForBackup>(true).gameObject.SetActive(true);
        }
    }
}
