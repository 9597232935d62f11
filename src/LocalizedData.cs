/*
 * Writes the localized store price of product ID into the sibling Text, leaving it unchanged when
 * no data comes back.
 */
using UnityEngine;
using EasyMobile;

public class LocalizedData : MonoBehaviour {

	public string ID;
	// Use this for initialization
	void Start () {
		var productData = InAppPurchasing.GetProductLocalizedData (ID);
		if (productData != null) {
			GetComponent<UnityEngine.UI.Text> ().text = productData.localizedPriceString;
		}
	}


}
