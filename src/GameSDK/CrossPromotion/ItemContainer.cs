/*
 * Holds one version of promotion data: the raw JSON, its version number, and the icon and
 * fullscreen item lists parsed from the Android keys.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameSDK.CrossPromotion {
	public class ItemContainer : ScriptableObject {

		public int version;
		public string json;
		public List<Item> iconItems;
		public List<Item> fullscreenItems;
		
		public ItemContainer (string json) {
			Import(json);
		}
		
		/// <summary>
		/// Builds a new list on every access, with icon items first, then fullscreen items.
		/// </summary>
		public List<Item> AllItems {
			get {
				List<Item> list = new List<Item>();
				if (iconItems != null) {
					list.AddRange(iconItems);
				}
				if (fullscreenItems != null) {
					list.AddRange(fullscreenItems);
				}
				return list;
			}
		}
		
		
		public const string KEY_VERSION = "Version";
		public const string KEY_ICON = "Icon";
		public const string KEY_FULLSCREEN = "Fullscreen";
		public const string KEY_IOS = "-iOS";
		public const string KEY_ANDROID = "-Android";

		public void Import (string json) {
			this.json = json;
			iconItems = new List<Item>();
			fullscreenItems = new List<Item>();

			string platformKey;
			platformKey = KEY_ANDROID;
			try {
				var root = SimpleJSON.JSON.Parse(json);
				version = root[KEY_VERSION].AsInt;
				// Each key is joined with the platform suffix, as in Icon-Android.
				var arr = root[KEY_ICON + platformKey].AsArray;
				for (int i = 0; i < arr.Count; i++) {
					iconItems.Add(new Item(arr[i]));
				}
				arr = root[KEY_FULLSCREEN + platformKey].AsArray;
				for (int i = 0; i < arr.Count; i++) {
					fullscreenItems.Add(new Item(arr[i]));
				}
			} catch (System.Exception ex) {
				Fu.LogError("Json parse error: " + ex);
			}
		}
	}
}
