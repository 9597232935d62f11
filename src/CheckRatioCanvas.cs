/*
 * On Awake, chooses whether the canvas scaler matches screen width or height, based on the main
 * camera's aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckRatioCanvas : MonoBehaviour
{
    public CanvasScaler scaler;

    void Awake()
    {
        CheckScalerOnEditor();
    }

    private void CheckScalerOnEditor()
    {
        War.Logger.Log("Scaler Canvas On Editor");
		// Aspects from 0.42 up to 0.5625 match width, e.g. 1080/2400 = 0.45; all others match
		// height.
		if(Camera.main.aspect >= 0.5f && Camera.main.aspect < 0.5625f)
		{
			scaler.matchWidthOrHeight = 0f;
		}
        else if(Camera.main.aspect >= 0.42f && Camera.main.aspect < 0.5f )// Ratio 21:9
        {
            scaler.matchWidthOrHeight = 0f;
        }
        else
        {
            scaler.matchWidthOrHeight = 1;
        }
    }
}
