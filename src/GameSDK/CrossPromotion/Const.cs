/*
 * Fixed locations for cross-promotion data: editor asset paths, Resources.Load paths, and folder
 * and file names for saved JSON and images.
 */
namespace GameSDK.CrossPromotion {
	public class Const {
		public const string SETTING_PATH = "Assets/Resources/CrossPromotion/Setting.asset";
		/// <summary>
		/// Resources.Load paths are relative to a Resources folder and omit the file extension.
		/// </summary>
		public const string SETTING_RESOURCES_PATH = "CrossPromotion/Setting";

		public const string BUILD_IN_PATH = "Assets/Resources/CrossPromotion/BuildIn.asset";
		public const string BUILD_IN_RESOURCES_PATH = "CrossPromotion/BuildIn";
		
		public const string RESOURCES_PATH = "/Resources/CrossPromotion/";
		public const string EDITOR_IMAGE_PATH = "/CrossPromotion/Image/";

		public const string JSON_FILE_NAME = "CrossPromotion.json";
		public const string IMAGE_FOLDER_NAME = "CrossPromotionImage/";

		public const bool isIOS = false;
	}
}
