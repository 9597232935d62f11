/*
 * Debug IMGUI with two stacked buttons: the first only logs a message, and the second shows an
 * EasyMobile interstitial ad when one is ready and logs a message otherwise.
 */
using UnityEngine;
using EasyMobile;

public class ShowTestSuite : MonoBehaviour
{

	string appID;
    [SerializeField] private string admob_app_id_android = string.Empty;
    [SerializeField] private string admob_app_id_ios = string.Empty;

	void Start ()
	{
		appID = admob_app_id_android;
	}

	/// <summary>
	/// Event handler that only logs that it was received.
	/// </summary>
	public void HandleMediationTestSuiteDismissed (object sender, System.EventArgs args)
	{
		print ("HandleMediationTestSuiteDismissed event received");
	}

		
	public void OnGUI() {

		Rect rect = new Rect (210f, 0f, 200f, 50f);

		if (GUI.Button(rect, "Show Test Suite"))
        {
            print("Test Suite created");
        }

        // Same 200x50 button size, 55 px lower, leaving a 5 px gap under the first button.
        rect = new Rect(210f, 55f, 200f, 50f);

        if (GUI.Button(rect, "Show Interestial"))
        {
            print("Show ads");
            // Readiness is checked first, so ShowInterstitialAd is only called when an ad is
            // ready.
            if (Advertising.IsInterstitialAdReady())
            {
                print("Show full ads Successful");
                Advertising.ShowInterstitialAd();
            }
            else
            {
                print("Cannot show Interestial ads");
            }
        }
	}
}
