/*
 * Logs the screen position of the first touch, read with Input.GetTouch(0), to the console.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class SwipeDetection : MonoBehaviour
{
    public HedgehogTeam.EasyTouch.QuickSwipe quickSwipe;

    public void ShowSwipe()
    {
        Touch touch = Input.GetTouch(0);
        Debug.Log("Touch Position : " + touch.position);
    }
}
