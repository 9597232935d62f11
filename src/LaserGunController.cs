/*
 * Fires two lasers in a repeating cycle, each preceded by its warning object; InvokeRepeating
 * starts each cycle and MEC delayed calls switch the objects on and off inside it.
 */
using UnityEngine;
using MEC;

public class LaserGunController : MonoBehaviour
{
    public GameObject laserType1;
    public GameObject laserType2;
    public GameObject laserWarning1;
    public GameObject laserWarning2;
    /// <summary>
    /// Static, so every instance shares it; the last instance to run Start sets it.
    /// </summary>
    public static int damageLaser;
    
    public int damage = 20;
    public float timeStart = 2f;
    public float timeRestart = 2f;

    float timeShootAfterWarning = 1f;
    float timeBetweenLaserType = 3f;
    float timeDurationShooting = 2f;

    // Start is called before the first frame update
    void Start()
    {
        damageLaser = damage;
        // With the defaults, one cycle is 2 + 3 + 2 = 7 seconds: warning 1 from 0 to 2 s, laser 1
        // from 1 to 3 s, warning 2 from 3 to 5 s, laser 2 from 4 to 6 s, then a pause until 7 s.
        float timeLoop = timeRestart+timeBetweenLaserType+timeDurationShooting;
        InvokeRepeating("ShootLaser",timeStart, timeLoop);
    }


    void ShootLaser()
    {
        WarningThenShoot(laserWarning1, laserType1);
        Timing.CallDelayed(timeBetweenLaserType, () => {
            WarningThenShoot(laserWarning2, laserType2);
        });

    }

    void WarningThenShoot(GameObject laserWarning, GameObject laserType)
    {
        ShootLaserType(laserWarning);
        Timing.CallDelayed(timeShootAfterWarning, () => {
            ShootLaserType(laserType);
        });
    }

    void ShootLaserType(GameObject laserType)
    {
        laserType.SetActive(true);
        Timing.CallDelayed(timeDurationShooting, () => {
            laserType.SetActive(false);
        });
    }
}
