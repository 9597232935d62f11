using UnityEngine;

namespace GameSDK.CrossPromotion {
	/// <summary>
	/// Where the catalogue of partner apps is served.
	/// </summary>
	public class Setting : ScriptableObject {
		public string jsonUrl;
	}
}
