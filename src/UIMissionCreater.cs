/*
 * Lays out one app bar's missions. The mission template already in the bar shows the first
 * mission, and each further mission is a clone placed position_offset lower. The bar is then
 * resized to hold them all. Spacing and sizes are fixed values for each orientation and overwrite
 * the serialized ones on every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMissionCreater : MonoBehaviour
{
    [SerializeField] private RectTransform appRect;
    [SerializeField] private GameObject mission;
    [SerializeField] private float firstAnchorPosX;
    [SerializeField] private float position_offset = 100f;
    [SerializeField] private float firstAnchorPosY = -230f;
    [SerializeField] private float firstHeight = 300f;
    [SerializeField] private float firstWidth=600f;

    /// <summary>
    /// Tạo một loạt mission dựa theo số lượng và name
    /// </summary>
    public  void CreateMission(int amount, List<MissionInfo> missionInfos, Orientation ori)
    {
        FixIndexByOrientation(ori);
        // The template itself shows index 0, so the loop starts at 1.
        mission.GetComponent<MissionHandler>().UpdateInfoOfMission(missionInfos[0]);
        for (int i = 1; i < amount; i++)
        {
            var handler = Instantiate(mission).GetComponent<MissionHandler>();
            handler.GetComponent<RectTransform>().parent = appRect;
            handler.transform.localScale = Vector3.one;
            handler.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(firstAnchorPosX, firstAnchorPosY -
                ( position_offset * i));
            handler.UpdateInfoOfMission(missionInfos[i]);
        }

        // Vertical example: three missions give a height of 300 + 100 × 2 = 500 at width 600.
        float height = firstHeight + position_offset *(amount -1);
        appRect.sizeDelta = new Vector2(firstWidth,height);
    }

    private void FixIndexByOrientation(Orientation ori)
    {
        if (ori == Orientation.Vertical)
        {
            position_offset = 100f;
	        firstAnchorPosY = -230f;
	        firstAnchorPosX = 0f;
	        firstHeight = 300f;
	        firstWidth = 600f;
        }
        else
        {
            position_offset = 90f;
	        firstAnchorPosY = -40f;
	        firstAnchorPosX = 190f;
	        firstHeight = 100f;
	        firstWidth = 0f;
        }
    }
}
