/*
 * Counts frames and, after each f_UpdateInterval seconds of real time, writes the rounded average
 * frame rate to the text. It times with realtimeSinceStartup, so the reading ignores
 * Time.timeScale. A static flag and DontDestroyOnLoad keep one counter across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowFPS : MonoBehaviour
{
    private float f_LastInterval;
    private int i_Frames;
    private float f_Fps;
    private int halfScrH;
    private int size;
    private int size2;
    private static bool isInstance = false;

    public Text text;
    public float f_UpdateInterval = 0.5f;
    private string format = "00";

    private static Dictionary<int, string> _intStrings = new Dictionary<int, string>();

    // Use this for initialization
    private void Start()
    {
        // A later copy destroys its own GameObject because the first one is already running.
        if (isInstance)
        {
            Destroy(gameObject);
        }
        isInstance = true;
        DontDestroyOnLoad(gameObject);
        f_LastInterval = Time.realtimeSinceStartup;
        i_Frames = 0;
        halfScrH = Screen.height / 2;
        size = Screen.height / 10;
        size2 = size * 2;
    }

    private void Update()
    {
        ++i_Frames;
        if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
        {
            // Frames divided by elapsed real time; for example, 30 frames over 0.5 seconds gives
            // 60.
            f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
            i_Frames = 0;
            f_LastInterval = Time.realtimeSinceStartup;
            text.text = GetIntString(Mathf.RoundToInt(f_Fps));
        }
    }

    /// <summary>
    /// Caches one string per integer, so repeated readings reuse a string instead of formatting a
    /// new one; the cache grows by one entry per distinct value.
    /// </summary>
    public static string GetIntString(int number)
    {
        if (!_intStrings.ContainsKey(number))
            _intStrings[number] = number.ToString();

        return _intStrings[number];
    }
}
