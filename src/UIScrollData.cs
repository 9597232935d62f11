/*
 * Asset, created from the UIScroll menu, that holds an array of ScrollData entries.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UIScrollData", menuName = "UIScroll/Data", order = 1)]
public class UIScrollData : ScriptableObject {
    public ScrollData[]             data;
}
