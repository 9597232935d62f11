/*
 * Plays a scripted scene: Start runs Wait, which plays the plane sound after 5 seconds, then three
 * explosions with particles at point1 to point3. It then shows tauvo and plays the level sound, so
 * about 9.3 seconds pass before an 8-second DOTween move to endPoint. When the move ends, the
 * object is deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class Ship : MonoBehaviour
{
    public GameObject Ex1;
    public GameObject Ex2;
    public Transform point1;
    public Transform point2;
    public Transform point3;
    public GameObject partical1;
    public GameObject partical2;
    public GameObject partical3;
    public GameObject tauvo;
    private Transform thisTrans;
    public Vector3 endPoint;
    private bool check;

    public void DestroyAnim()
    {
        // Deactivates rather than destroys, so the object remains in the scene.
        gameObject.SetActive(false);
    }

    public void E1()
    {
        PoolManager.Pools["ExplosionPool"].Spawn(Ex1, point1.position, Quaternion.identity);
        SoundBase._instance.PlayOne(SoundBase._instance.Explose, 0.5f);
    }

    public void E2()
    {
        PoolManager.Pools["ExplosionPool"].Spawn(Ex2, point2.position, Quaternion.identity);
        SoundBase._instance.PlayOne(SoundBase._instance.Explose, 0.5f);
    }

    public void E3()
    {
        // Reuses the Ex2 prefab, placed at point3.
        PoolManager.Pools["ExplosionPool"].Spawn(Ex2, point3.position, Quaternion.identity);
        SoundBase._instance.PlayOne(SoundBase._instance.Explose, 0.5f);
    }

    public void Music()
    {
        SoundBase._instance.PlayOne(SoundBase._instance.PlaneEnemy, 0.7f);
    }

    public void Maybaycatcanh()
    {
        SoundBase._instance.PlayOne(SoundBase._instance.StartLevel, 0.7f);
    }

    private void Start()
    {
        thisTrans = transform;
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        // Each later wait adds to this delay; the gaps add up to 9.3 seconds before the move
        // starts.
        yield return new WaitForSeconds(5);
        Music();
        yield return new WaitForSeconds(3);
        E1();
        yield return new WaitForSeconds(0.1f);
        partical1.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        E2();
        yield return new WaitForSeconds(0.1f);
        partical2.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        E3();
        // tauvo appears together with the third explosion.
        tauvo.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        partical3.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Maybaycatcanh();
        yield return new WaitForSeconds(0.5f);
        thisTrans.DOMove(endPoint, 8).OnComplete(() => { DestroyAnim(); });
    }
}
