/*
 * Sets Unity's global time scale, which slows, speeds up or pauses everything driven by scaled
 * time.
 */
using UnityEngine;

namespace Coffee.UIExtensions
{
	public class Demo_ShinyEffectForUGUI : MonoBehaviour
	{
		public void SetTimeScale(float scale)
		{
			Time.timeScale = scale;
		}
	}
}
