/*
 * Plays the Gun state on its own Animator once, timeDelay seconds after Start; nothing repeats it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunEnemy : MonoBehaviour
{
    public float timeDelay;
    private Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
        StartCoroutine(WaitAnim());
    }

    IEnumerator WaitAnim()
    {
        yield return new WaitForSeconds(timeDelay);
        anim.Play("Gun");
    }
}
