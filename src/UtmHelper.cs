/*
 * Reads the install's UTM source through an Android Java plugin class, passing Unity's current
 * activity, and returns an empty string when the plugin returns null.
 */
using UnityEngine;

public class UtmHelper : MonoBehaviour
{
	public static string utm_source = string.Empty;
	// Start is called before the first frame update
	public  void Start()
	{
		AndroidJavaClass utmparser = new AndroidJavaClass("dev.dorleno.utmparser.StaticJavaFunction");
	}

	public static string GetUTMInfo()
	{
		using (AndroidJavaClass plugin = new AndroidJavaClass("dev.dorleno.utmparser.StaticJavaFunction"))
        {
			using AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			using AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			// The plugin is called again to produce the returned value, so the null check and the
			// result come from separate calls.
			if (plugin.CallStatic<string>("getUTMSource",  currentActivity) == null)
			{
				Debug.Log("UTM NULL");
				return string.Empty;
			}
			return plugin.CallStatic<string>("getUTMSource",  currentActivity);
        }
	}
}
