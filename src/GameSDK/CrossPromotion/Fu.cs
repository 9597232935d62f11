/*
 * Builds the catalogue's paths under Application.persistentDataPath. Turns saved image files into
 * sprites and prefixes log lines with the catalogue's tag.
 */
using System.IO;
using UnityEngine;

namespace GameSDK.CrossPromotion {
	/// <summary>
	/// The catalogue's files under the persistent data folder, image conversion and the log.
	/// </summary>
	public static class Fu {
		public static bool JsonFileExists {
			get { return File.Exists(GetJsonFilePath()); }
		}

		public static string GetJsonFilePath() {
			return Path.Combine(Application.persistentDataPath, Const.JSON_FILE_NAME);
		}

		public static string GetImageFilePath(string name) {
			return Path.Combine(Application.persistentDataPath, Const.IMAGE_FOLDER_NAME, name);
		}

		public static void CreateDirectory() {
			// This creates any missing parent folders and does nothing if the folder already
			// exists; it must run before images are written into it.
			Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, Const.IMAGE_FOLDER_NAME));
		}

		/// <summary>
		/// Null when the image was never saved.
		/// </summary>
		public static Sprite GetSpriteFromFile(string name) {
			string path = GetImageFilePath(name);
			if (!File.Exists(path)) {
				return null;
			}
			// The 2×2 size is only a placeholder, because LoadImage resizes the texture to match
			// the file.
			var texture = new Texture2D(2, 2);
			// LoadImage returns false for bytes it cannot decode, and the method then returns
			// null.
			return texture.LoadImage(File.ReadAllBytes(path)) ? Texture2DToSprite(texture) : null;
		}

		public static Sprite Texture2DToSprite(Texture2D texture) {
			// The sprite covers the whole texture, with its pivot at the centre.
			return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}

		public static void Log(string message) {
			Debug.Log("[CrossPromotion] " + message);
		}

		public static void LogError(string message) {
			Debug.LogError("[CrossPromotion] " + message);
		}
	}
}
