/*
 * Builds the offer wall screen from RestAPIClient's data. Start requests the wall and subscribes
 * to its events. Each successful load destroys the previous app bars and creates one AppBar per
 * app, and UIMissionCreater lays out that app's missions. The orientation field chooses a
 * horizontal or vertical layout, and the container is resized to fit. A failed or empty load
 * raises WhenNoMission; icons that arrive later go to the matching bar by index, and a claimed
 * reward shows a dialog and reloads the wall, keeping the icons already held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class UIHandler : MonoBehaviour
{
	[SerializeField] private GameObject AppBar;
	[SerializeField] private RectTransform container;
	[SerializeField] private float offset_between_app = 10f;
	[SerializeField] private float firstPosX = 300f;
	[SerializeField] private float firstPosY;
	[SerializeField] private Orientation orientation;
	[SerializeField] private GameObject dialog;


	/// <summary>
	/// Starts with an empty delegate, so Invoke needs no null check even when nothing is
	/// subscribed.
	/// </summary>
	public static event Action WhenNoMission = delegate(){};
	private int[] numberOfmission = {2, 3, 3, 4};
	private string[] nameOfApp = {"Squadron 1943", "Falcon Squad", "Metal Wings", "Galaxy Shooter"};

	private string[] packageNames =
	{
		"com.os.wars.squadron", "com.os.galaxy.alien.shooter", "invaders.os.galaxy.space.shooter.attack.classic",
		"com.alien.shooter.galaxy.attack"
	};

	private int[] rewardList = {200, 500, 300, 100, 600, 1000, 2300, 1230, 2330, 5050};
	private bool[] boolArray = {true, false};

	private List<RectTransform> lstApps = null;
	private List<MissionInfo[]> lstMissionAllApp = null;

	[SerializeField] Sprite[] icons;

	/// <summary>
	/// The load is requested before the handlers are attached; it waits on a web request, so its
	/// events fire only after Start returns.
	/// </summary>
	private void Start()
	{
		RestAPIClient.Instance.GetOfferWallInfo(false);
		RestAPIClient.OnIconLoaded += UpdateIcon;
		RestAPIClient.OnOfferWallLoaded += ResetUI;
		MissionHandler.OnRewardClaimed += OnRewardClaimed;
	}

	private void OnRewardClaimed(string rewardText)
	{
		var showText = Instantiate(dialog);
		showText.GetComponent<RectTransform>().parent = gameObject.GetComponent<RectTransform>();
		showText.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
		showText.GetComponent<RectTransform>().sizeDelta = new Vector2(720,90);
		showText.transform.localScale = Vector3.one;
		showText.GetComponent<DialogController>().SetText(rewardText);
		// A refresh load, so icons already downloaded are reused instead of fetched again.
		RestAPIClient.Instance.GetOfferWallInfo(true);
	}

	private void UpdateIcon(int index, Sprite icon)
	{
		// index is a position in RestAPIClient.appInfo, which matches lstApps because the bars are
		// created in the same order.
		lstApps[index].GetComponent<AppHandler>().UpdateIcon(RestAPIClient.Instance.appInfo[index]);
	}

	public void ResetUI(bool isLoaded)
	{
		if (!isLoaded)
		{
			WhenNoMission.Invoke();
			return;
		}

		// Old bars are destroyed first so that repeated loads, after a regained focus or a claim,
		// do not pile bars on top of each other.
		if (lstApps != null)
		{
			for (int i = 0; i < lstApps.Count; i++)
			{
				Destroy(lstApps[i].gameObject);
			}
			lstApps.Clear();
		}

		CreateApps(RestAPIClient.Instance.appInfo.Count, RestAPIClient.Instance.numberOfMissionEachApp,
			RestAPIClient.Instance.appInfo);
	}

	public void CreateApps(int numberOfApp, List<int> numberOfMission, List<AppInfo> appInfo)
	{
		if (orientation == Orientation.Horizontal)
		{
			CreateAppHorizontal(numberOfApp, numberOfMission, appInfo);
		}
		else
		{
			CreateAppVertical(numberOfApp, numberOfMission, appInfo);
		}
	}

	void CreateAppHorizontal(int numberOfApp, List<int> numberOfMission, List<AppInfo> appInfo)
	{
		if (numberOfApp <= 0 || appInfo.Count<=0)
		{
			WhenNoMission.Invoke();
			Debug.Log("No Mission");
			return;
		}

		lstApps = new List<RectTransform>();


		// The serialized spacing and start position are overwritten with fixed horizontal values
		// on every build.
		offset_between_app = 450;
		firstPosX = 216f;
		firstPosY = -239f;
		const float bg_width = 640f;
		for (int i = 0; i < numberOfApp; i++)
		{
			var handler = Instantiate(AppBar).GetComponent<AppHandler>();
			handler.GetComponent<RectTransform>().parent = container;

			handler.transform.localScale = Vector3.one;
			handler.UpdateAppInfoToUI(appInfo[i]);
			var missionCreater = handler.GetComponent<UIMissionCreater>();
			missionCreater.CreateMission(numberOfMission[i], appInfo[i].missions, orientation);


			handler.gameObject.GetComponent<RectTransform>().anchoredPosition =
				new Vector2(firstPosX + offset_between_app * i, firstPosY);

			lstApps.Add(handler.GetComponent<RectTransform>());
		}

		// Width example: three apps give 640 + 450 × 2 = 1540.
		var width = Mathf.Abs(bg_width + offset_between_app * (numberOfApp - 1));
		container.sizeDelta = new Vector2(width, container.sizeDelta.y);
	}

	void CreateAppVertical(int numberOfApp, List<int> numberOfMission, List<AppInfo> appInfo)
	{
		if (numberOfApp <= 0 || appInfo.Count<=0)
		{
			WhenNoMission.Invoke();
			return;
		}

		lstApps = new List<RectTransform>();
		for (int i = 0; i < numberOfApp; i++)
		{
			var handler = Instantiate(AppBar).GetComponent<AppHandler>();
			var rect = handler.GetComponent<RectTransform>();
			rect.parent = container;
			handler.transform.localScale = Vector3.one;
			handler.UpdateAppInfoToUI(appInfo[i]);
			var missionCreater = handler.GetComponent<UIMissionCreater>();
			missionCreater.CreateMission(numberOfMission[i], appInfo[i].missions, orientation);

			if (i == 0)
			{
				rect.anchoredPosition = new Vector2(firstPosX, firstPosY);
			}
			else
			{
				// Each later bar sits below the previous one, at the previous y minus that bar's
				// height minus the gap; for example, y 0 with height 300 and gap 10 puts the next
				// bar at -310.
				var size_y = lstApps[i - 1].sizeDelta.y;
				var posY = lstApps[i - 1].anchoredPosition.y;
				rect.anchoredPosition = new Vector2(firstPosX, posY - size_y - offset_between_app);
			}

			lstApps.Add(handler.GetComponent<RectTransform>());
		}
		// The height reaches the bottom edge of the last bar: its y is negative, and its height is
		// subtracted.
		float height = Mathf.Abs(lstApps[numberOfApp-1].anchoredPosition.y - lstApps[numberOfApp-1].sizeDelta.y);
		container.sizeDelta = new Vector2(0, height);
	}

	/// <summary>
	/// The static events hold references to this instance, so they are removed here.
	/// </summary>
	private void OnDestroy()
	{
		RestAPIClient.OnIconLoaded -= UpdateIcon;
		RestAPIClient.OnOfferWallLoaded -= ResetUI;
		MissionHandler.OnRewardClaimed -= OnRewardClaimed;
	}

	/// <summary>
	/// Each return to the app reloads the wall without reusing icons.
	/// </summary>
	private  void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			RestAPIClient.Instance.GetOfferWallInfo(false);
		}
	}

	public void Close()
	{
		// Destroys the parent object, which removes this handler and the whole screen with it.
		Destroy(transform.parent.gameObject);
	}
}
