/*
 * Reports whether an Android app is installed by asking the package manager for its launch intent,
 * caching each answer per bundle ID for the life of the process.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameSDK.CrossPromotion {
	public class DetectApp {

		static Dictionary<string, bool> cache = new Dictionary<string, bool>();
		public static bool AppIsInstalled (string bundleID) {
			
			if (cache.ContainsKey(bundleID)) {
				return cache[bundleID];
			}
			var value = CheckAppIsInstalledWithoutCache(bundleID);
			cache.Add(bundleID, value);
			return value;
		}

		private static bool CheckAppIsInstalledWithoutCache (string bundleID) {
			AndroidJavaObject launchIntent = null;
			try {
				var up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				var ca = up.GetStatic<AndroidJavaObject>("currentActivity");
				var pm = ca.Call<AndroidJavaObject>("getPackageManager");
				launchIntent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
			}catch(System.Exception ex) {
				Fu.Log("IsAppInstalled Exception: " + ex.Message);
			}
			// A missing launch intent or any exception counts as not installed.
			return (launchIntent != null);
		}
	}
}
