/*
 * Shows a tap hint whenever the static ShowTutorialSkill action fires, until OnClickSkill is
 * called; after that, this instance never shows the hint again.
 */
using System;
using UnityEngine;

public class TutorialSkill : MonoBehaviour {

	private bool		_isClickedSkill;

	public GameObject tapObject;

	public static Action 		ShowTutorialSkill;

    public void Start () {
		ShowTutorialSkill += Show;
	}

	public void OnDestroy () {
		ShowTutorialSkill -= Show;
	}

	void Show () {
		if (!_isClickedSkill && !tapObject.activeInHierarchy) {
			tapObject.SetActive (true);
		}
	}

	public void OnClickSkill () {
		_isClickedSkill = true;
		if (tapObject.activeInHierarchy) {
			tapObject.SetActive (false);
		}
	}
}
