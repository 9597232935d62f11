/*
 * Loads cross-promotion items and hands them out from one persistent component. Run creates it,
 * and its Start coroutine goes through four stages in order: the built-in container from
 * Resources, which also raises onReady; a saved container; the server JSON; and the server images.
 * It raises one status callback after the saved stage and one after the server stages, and saves
 * to disk only when the online stage completes. The active container is split into queues of new
 * and installed apps, which GetItem draws from.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameSDK.CrossPromotion {
	public class CrossPromotion : MonoBehaviour {
		static CrossPromotion instance;

		Setting setting;
		ItemContainer buildInItem;
		ItemContainer currentItem;
		ItemContainer tmpItem;
		List<ImageWithName> imageLib;

		/// <summary>
		/// CheckInstalledApp rebuilds these from the current container for the active mode, and
		/// LocalGetItem rotates them so repeated calls cycle through the items.
		/// </summary>
		Queue<Item> newApp = new Queue<Item>();
		Queue<Item> installedApp = new Queue<Item>();

		public static System.Action onReady;
		public static bool isReady = false;
		public static System.Action<LoadDataStatus> onLoadOfflineDataComplete;
		public static System.Action<LoadDataStatus> onLoadOnlineDataComplete;
		List<ByteWithName> downloadImage = new List<ByteWithName>();

		void CheckInstalledApp () {
			var items = isIcon ? instance.currentItem.iconItems : instance.currentItem.fullscreenItems;
			newApp.Clear();
			installedApp.Clear();
			foreach (var item in items) {
				if (item.isInstalled) {
					installedApp.Enqueue(item);
				} else {
					newApp.Enqueue(item);
				}
			}
		}

		Sprite GetImageFromLib (string name) {
			foreach (var i in imageLib) {
				if (i.name == name) {
					return i.image;
				}
			}
			return null;
		}
		void AddItemToLib (Item item) {
			if (imageLib == null) {
				imageLib = new List<ImageWithName>();
			}
			imageLib.Add(new ImageWithName(){
				image = item.image,
				name = item.imageName,
			});
		}
		/// <summary>
		/// New apps come first. With 2 new and 3 installed apps and numberOfItem 4, both new apps
		/// are copied without rotating, then two installed apps are taken, so the next call starts
		/// at the third installed app. If numberOfItem is below the new count, only new apps are
		/// taken and rotated. If the chosen queue is empty, the list comes back short.
		/// </summary>
		List<Item> LocalGetItem (int numberOfItem) {
			var list = new List<Item>();
			Queue<Item> activeQueue;
			int index = 0;
			if (numberOfItem >= newApp.Count) {
				list.AddRange(newApp.ToList());
				index = list.Count;
				activeQueue = installedApp;
			} else {
				activeQueue = newApp;
			}
			for (int i = index; i < numberOfItem; i++) {
				if (activeQueue.Count == 0) {
					break;
				}
				var item = activeQueue.Dequeue();
				list.Add(item);
				// Re-enqueueing puts the item at the back, so the queue never shrinks and a
				// request larger than the queue repeats items.
				activeQueue.Enqueue(item);
			}
			return list;
		}

		public static bool isIcon = true;
		public static List<Item> GetItem (int numberOfItem) {
			return instance.LocalGetItem(numberOfItem);
		}
		/// <summary>
		/// The first call sets the icon or fullscreen mode and creates a persistent object whose
		/// Start runs the loading. Later calls only switch the mode.
		/// </summary>
		public static void Run (bool isIcon = true) {
			if (instance == null) {
				CrossPromotion.isIcon = isIcon;
				var go = new GameObject("CrossPromotionGO");
				instance = go.AddComponent<CrossPromotion>();
				DontDestroyOnLoad(go);
			} else {
				if (CrossPromotion.isIcon != isIcon) {
					CrossPromotion.isIcon = isIcon;
					instance.CheckInstalledApp();
				}
			}
		}

		IEnumerator Start () {
			// Load Offline Item from Resources
			yield return LoadSettingAndBuildInItem();
			// Load Offline Item from file
			yield return LoadOfflineItem();
			// Check Data Complete
			LoadDataStatus status = CheckTmpItem();

			if (onLoadOfflineDataComplete != null) {
				onLoadOfflineDataComplete(status);
			}

			// Download Json
			yield return LoadServerJson();

			// Download Image
			yield return LoadServerImage();

			// Check Data Complete
			status = CheckTmpItem();

			if (onLoadOnlineDataComplete != null) {
				onLoadOnlineDataComplete(status);
			}

			// Save Data
			if (status == LoadDataStatus.Complete) {
				SaveOfflineItem();
			}
		}
		/// <summary>
		/// Accepts tmpItem only when it is newer than currentItem, is non-empty and every item has
		/// an image; otherwise currentItem is kept. An accepted saved container raises the bar for
		/// the online stage.
		/// </summary>
		LoadDataStatus CheckTmpItem () {
			var isError = false;
			if (tmpItem == null) {
				return LoadDataStatus.Fail;
			}
			if (tmpItem.version <= currentItem.version) {
				return LoadDataStatus.IsNewest;
			}
			if (tmpItem.AllItems.Count == 0) {
				return LoadDataStatus.Fail;
			}
			foreach (var i in tmpItem.AllItems) {
				if (i.image == null) {
					isError = true;
					break;
				}
			}
			if (!isError) {
				currentItem = tmpItem;
				CheckInstalledApp();
			}
			return isError ? LoadDataStatus.Fail : LoadDataStatus.Complete;
		}
		IEnumerator LoadSettingAndBuildInItem () {
			setting = Resources.Load<Setting>(Const.SETTING_RESOURCES_PATH);
			buildInItem = Resources.Load<ItemContainer>(Const.BUILD_IN_RESOURCES_PATH);
			// Built-in sprites seed the image library, so later containers reuse them by file name
			// instead of loading them again.
			buildInItem.AllItems.ForEach(AddItemToLib);
			currentItem = buildInItem;
			CheckInstalledApp();
			isReady = true;
			if (onReady != null) {
				onReady();
			}
			yield return null;
		}
		IEnumerator LoadOfflineItem () {
			tmpItem = null;
			if (Fu.JsonFileExists) {
				tmpItem = new ItemContainer(System.IO.File.ReadAllText(Fu.GetJsonFilePath()));
				// Images are resolved only for a saved container newer than the built-in one; an
				// older one keeps null images, but CheckTmpItem reports it as IsNewest before
				// looking at them.
				if (tmpItem.version > buildInItem.version) {

					foreach (var item in tmpItem.AllItems) {
						item.image = GetImageFromLib(item.imageName);
						if (item.image == null) {
							Fu.Log("Load image: " + item.imageURL);
							item.image = Fu.GetSpriteFromFile(item.imageName);
							if (item.image != null) {
								AddItemToLib(item);
							}
						}
					}
				}
			}
			yield return null;
		}
		IEnumerator LoadServerJson () {
			tmpItem = null;
			using (var www = new WWW(setting.jsonUrl)) {
				yield return www;
				// On failure tmpItem stays null, which LoadServerImage skips and CheckTmpItem
				// reports as Fail.
				if (www.error == null) {
					tmpItem = new ItemContainer(www.text);
				} else {
					Fu.LogError("Download json error: " + www.error);
				}
			}
		}
		IEnumerator LoadServerImage () {
			// The comparison is against currentItem, which the offline stage may already have
			// advanced.
			if (tmpItem != null && tmpItem.version > currentItem.version) {
				foreach (var item in tmpItem.AllItems) {
					item.image = GetImageFromLib(item.imageName);
					if (item.image == null) {
						Fu.Log("Dowload image: " + item.imageURL);
						using (var www = new WWW(item.imageURL)) {
							yield return www;
							// A failed download leaves the image null, which makes CheckTmpItem
							// return Fail, so nothing is saved.
							if (www.error == null) {
								item.image = Fu.Texture2DToSprite(www.texture);
								downloadImage.Add(new ByteWithName(){
									name = item.imageName,
									bytes = www.bytes,
								});
							} else {
								Fu.LogError(item.imageURL + " download error: " + www.error);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Writes the accepted container's JSON plus only the images downloaded in this run.
		/// </summary>
		void SaveOfflineItem() {
			Fu.CreateDirectory();
			System.IO.File.WriteAllText(Fu.GetJsonFilePath(), currentItem.json);
			foreach (var i in downloadImage) {
				i.SaveToFile();
				Fu.Log("SaveToFile: " + i.name);
			}
		}
	}
}
