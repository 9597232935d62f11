/*
 * Enables one randomly chosen boss turn manager, disables the rest, and then takes one turn off
 * the wave's remaining turns.
 */
using System;
using ZenveZa;
using UnityEngine;

public class RandomBossFight : MonoBehaviour {

	public WaveManager wave;
    public TurnManager[] listBosses;

    public void Awake () {
        int r = UnityEngine.Random.Range (0, listBosses.Length);
        for (int i = 0; i < listBosses.Length; i++) {
            listBosses [i].enabled = i == r;
        }
    }

    public void Start () {
        wave.TurnRemain -= 1;
    }
}
