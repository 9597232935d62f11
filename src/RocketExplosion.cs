/*
 * Sizes and powers a rocket explosion from upgrade data. Outside "Demo", power is the
 * bullet-damage dps at the current upgrade level times the rocket multiplier, and scale comes from
 * the rocket sheet radius. In "Menu" it also listens to PlayerAttackPreview size changes, which
 * can only shrink the scale.
 */
using Elite.Data;
using Sirenix.OdinInspector;
using ZenveZa;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(CircleCollider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public class RocketExplosion : MonoBehaviour
{
    private Transform _thisTrans;

    private float _currentScale;

    /// <summary>
    /// In "Demo" the power stays at this default of 12 and _currentScale stays 0.
    /// </summary>
    private float _power = 12f;
    public float Power => _power;

    private void Awake()
    {
        _thisTrans = transform;
        if (SceneManager.GetActiveScene().name != "Demo")
        {
            var indexLevel = UpgradePlayer.GetIndexLevelOfUpgrade(UpgradeKind.BulletDamage);
            var dps = UpgradeBulletDamageSheet.Get(indexLevel).dps;
            var multiplier = DataUpgradeAdvanced.GetMultiplierFromCurrentLevel(AdvancedKind.Rocket);

            _power = dps * multiplier;

            int indexLevelUpgradeRocket = DataUpgradeAdvanced.GetLevelDataUpgrade(AdvancedKind.Rocket);

            RocketWeaponSheet itemdata = RocketWeaponSheet.Get(indexLevelUpgradeRocket);

            _currentScale = itemdata.radius;

            // A radius of exactly 1 leaves the prefab scale untouched.
            if (_currentScale != 1)
            {
                _thisTrans.localScale = new Vector3(_currentScale, _currentScale, _currentScale);

            }
        }

        if (SceneManager.GetActiveScene().name == "Menu")
        {
            PlayerAttackPreview.OnChange += OnChangeSize;
        }

    }

    private void OnDestroy()
    {
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            PlayerAttackPreview.OnChange -= OnChangeSize;
        }
    }

    void OnChangeSize(float size)
    {
        // Size changes only ever shrink the explosion: with a current scale of 3, size 2 applies,
        // while size 4 is ignored.
        if (_currentScale > size)
        {
            _currentScale = size;
            War.Logger.Log("On Change size Rocket");
            if (_thisTrans != null)
            {
                _thisTrans.localScale = new Vector3(_currentScale, _currentScale, _currentScale);
            }
        }
    }


    /// <summary>
    /// Inspector button for trying a scale by hand; values at or below 0 are ignored, and the
    /// object is activated.
    /// </summary>
    [Button]
    public void TestChangeRange(float value)
    {
        if(value <= 0)
            return;
        
        _thisTrans.localScale = new Vector3(value, value, value);
        gameObject.SetActive(true);
    }
}
