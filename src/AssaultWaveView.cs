/*
 * Shows the current wave number of an endless run and plays a pooled effect each time a wave
 * begins. Start seeds the count from the starter wave picked earlier and subscribes to the static
 * OnNewWave action. Each invoke advances both counters, which are mirrored into EndEndLess.
 */
using System;
using I2.Loc;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class AssaultWaveView : MonoBehaviour {

	[Header("The Object")]
	public ParticleSystem	effectWave;
	public Text				waveNumberText;

	/// <summary>
	/// Static, so any code can announce a new wave and every live instance reacts.
	/// </summary>
	public static Action	OnNewWave;

	private int		_numberWaveCleared;
	private int		_currentWaveNumber = 1;

	private void Start () {
		// With 4 starter waves cleared, the display starts at wave 5 and the cleared count starts
		// at zero.
		_currentWaveNumber = ShowPopUpChoose.theStarterWaveCleared + 1;
		EndEndLess.currentWave = _currentWaveNumber;
		EndEndLess.waveCleared = 0;
		waveNumberText.text = string.Format(ScriptLocalization.wave, _currentWaveNumber);
		if (effectWave) {
			PoolManager.Pools["ExplosionPool"].Spawn (effectWave, Vector3.zero, Quaternion.identity);
		}
		OnNewWave += OnNewWaveComing;
	}

	private void OnDestroy () {
		OnNewWave -= OnNewWaveComing;
	}

	private void OnNewWaveComing () {
		_currentWaveNumber += 1;
		_numberWaveCleared += 1;
		if (effectWave) {
			PoolManager.Pools["ExplosionPool"].Spawn (effectWave, Vector3.zero, Quaternion.identity);
		}

		waveNumberText.text = string.Format(ScriptLocalization.wave, _currentWaveNumber);
		waveNumberText.gameObject.SetActive (true);

		EndEndLess.currentWave = _currentWaveNumber;
		EndEndLess.waveCleared = _numberWaveCleared;
	}
}
