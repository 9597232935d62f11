/*
 * Previews an attack by running one shot controller picked from an array by the current advanced
 * rank of its kind. Start clamps the rank to a valid index and starts that controller three frames
 * later. OnEnable restarts the chosen controller when the object is enabled again. UpgradeBullet
 * reads the rank again, publishes the rocket radius through the static OnChange for Rocket, swaps
 * the controller a frame later and flashes fxItem for half a second.
 */
using UnityEngine;
using System.Collections;

public class PlayerAttackPreview : MonoBehaviour {
    [Space(5)]
    [SerializeField] private UbhShotCtrl[]  _controls;
    private int                             _controlLength          = 0;
    private int                             _lvBullet               = 0;
    private UbhShotCtrl                     _shot;
    private WaitForEndOfFrame               _wait;
    public GameObject                       fxItem;
    /// <summary>
    /// Static, so listeners receive radius changes from every instance.
    /// </summary>
    public static System.Action<float>      OnChange;
    public AdvancedKind                     type                    = AdvancedKind.Focus;

    private void OnEnable() {
        // On the first enable Start has not yet set _shot, so only later enables restart a shot
        // here.
        if(_shot) {
            if(!_shot.gameObject.activeInHierarchy) {
                _shot.gameObject.SetActive(true);
            }
            _shot.StartShotRoutine();
        }
    }

    private void Start() {
        _wait               = new WaitForEndOfFrame();
        _controlLength      = _controls.Length;

        int currentLvIndex  = DataUpgradeAdvanced.GetCurrentRank(type);
        // Clamps the rank to the last controller; rank 5 with 3 controllers gives index 2, and a
        // negative rank becomes 0 below.
        _lvBullet           = currentLvIndex < _controlLength ? currentLvIndex : _controlLength - 1;
        if(_lvBullet < 0) {
            _lvBullet = 0;
        }
        _shot               = _controls[_lvBullet];

        StartCoroutine(ConfigureAttackType());
    }

    public void UpgradeBullet() {
        if(type == AdvancedKind.Rocket) {
            int lvl             = DataUpgradeAdvanced.GetLevelDataUpgrade(AdvancedKind.Rocket);
            var data            = RocketWeaponSheet.Get(lvl);
            // Listeners of OnChange receive the rocket sheet's radius for the current level.
            OnChange?.Invoke(data.radius);
        }
        StartCoroutine(ChangeBullet());

        if(fxItem != null) {
            StartCoroutine(WaitFxAnItem());
        }
    }

    private IEnumerator WaitFxAnItem() {
        fxItem.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        fxItem.SetActive(false);
    }

    private IEnumerator ConfigureAttackType() {
        // Waits three end-of-frame yields before the first shot starts.
        for(int i = 0; i < 3; i ++) {
            yield return _wait;
        }
        if(_shot) {
            if(!_shot.gameObject.activeInHierarchy) {
                _shot.gameObject.SetActive(true);
            }
            _shot.StartShotRoutine();
        }
    }

    private IEnumerator ChangeBullet() {
        yield return _wait;
        int lv              = DataUpgradeAdvanced.GetCurrentRank(type);
        lv                  = lv < _controlLength ? lv : _controlLength - 1;
        if(lv < 0) {
            lv              = 0;
        }
        // Swaps only when the clamped level differs; the old controller is deactivated before the
        // new one starts a frame later.
        if(lv != _lvBullet) {
            _lvBullet = lv;
            if(_shot) {
                _shot.gameObject.SetActive(false);
                _shot = _controls[_lvBullet];
                yield return _wait;
                if(_shot) {
                    if(!_shot.gameObject.activeInHierarchy) {
                        _shot.gameObject.SetActive(true);
                    }
                    _shot.StartShotRoutine();
                }
            }
        }
    }
}
