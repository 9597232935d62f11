/*
 * Nine seconds after each enable, shows the text and counts totalTime down in it as mm:ss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeFightBoss : MonoBehaviour
{
	public Text textTimePlayBoss;
	[SerializeField]private float totalTime;
	bool checkRunTime;
	private int minute;
	private int second;
	void OnEnable()
	{
		StartCoroutine(Wait());
	}

	IEnumerator Wait()
	{
		yield return new WaitForSeconds(9);
		checkRunTime = true;
		textTimePlayBoss.enabled = true;
	}

	void Update()
	{
		if (checkRunTime == true && totalTime >= 0)
		{
            totalTime -= Time.deltaTime;
            // The cast truncates before dividing, so 125.7 seconds gives 2 and 5, shown as 02:05.
            // The last tick can go slightly below zero and still shows 00:00.
            minute = (int)totalTime / 60;
            second = (int)totalTime % 60;
            textTimePlayBoss.text = string.Format("{0:00}:{1:00}", minute, second);
        }
	}
}
