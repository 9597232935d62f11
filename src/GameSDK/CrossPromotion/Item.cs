/*
 * Parses one promoted app from a JSON node and derives its installed state and image file name;
 * the two small holders pair a name with a sprite or with raw bytes.
 */
using System;
using UnityEngine;

namespace GameSDK.CrossPromotion {
	[System.Serializable]
	public class Item {
		public string name;
		public string id;
		public string link;
		public string imageURL;
		public int priority;
		public Sprite image;
		public Item(SimpleJSON.JSONNode node) {
			name = node["Name"];
			id = node["Id"];
			link = node["Link"];

			if (string.IsNullOrEmpty(link)) {
				link = GetDefaultLink(id);
			}
			
			imageURL = node["ImageURL"];
			priority = node["Priority"];
		}
		public bool isInstalled {
			get {
				return DetectApp.AppIsInstalled(id);
			}
		}
		public string imageName {
			get {
				// Takes the text after the last slash, so a/b/icon.png gives icon.png; with no
				// slash, the whole URL is returned.
				return imageURL.Substring(imageURL.LastIndexOf('/')+1);
			}
		}

		string GetDefaultLink(string id)
		{
			return "market://details?id=" + id;
		}
	}
	public class ImageWithName {
		public string name;
		public Sprite image;
	}
	public class ByteWithName {
		public string name;
		public byte[] bytes;
		public void SaveToFile () {
			System.IO.File.WriteAllBytes(Fu.GetImageFilePath(name), bytes);
		}
	}
}
