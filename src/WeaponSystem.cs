using UnityEngine;

/// <summary>
/// A gun: its UbhShotCtrl fires while autoFire is on.
/// </summary>
public class WeaponSystem : MonoBehaviour
{
    private bool _autoFire;

    public bool autoFire
    {
        get { return _autoFire; }
        set
        {
            _autoFire = value;
            var shotCtrl = GetComponent<UbhShotCtrl>();
            if (value) shotCtrl.StartShotRoutine();
            else shotCtrl.StopShotRoutine();
        }
    }
}
