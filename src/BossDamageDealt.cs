/*
 * Writes a shortened form of each boss damage amount into a text, listening to
 * FightBoss.OnBossTakeDamage from Start until OnDestroy.
 */
using DG.Tweening;
using ZenveZa;
using UnityEngine;
using UnityEngine.UI;

public class BossDamageDealt : MonoBehaviour {

	public Text	damageText;

	private void Start () {
		FightBoss.OnBossTakeDamage += OnBossTakeDamage;
	}

	private void OnDestroy () {
		FightBoss.OnBossTakeDamage -= OnBossTakeDamage;
	}

	private void OnBossTakeDamage (int damage) {
		damageText.text = Helper.GetValueMinified(damage, true, 3, true);
	}
}
