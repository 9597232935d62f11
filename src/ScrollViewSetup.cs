/*
 * Moves a list of menu objects between a scroll view's content and two fixed parents, resizing
 * them on each move. Start puts all of them into the scroll content at canvas size;
 * ReturnToDefault sends the first menu to upperRoot and the rest to root, stretched to fill.
 * TempOffset and SetSizeToTempOffset store and reapply offsets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewSetup : MonoBehaviour
{
    public List<GameObject> listGameObjectMenu;
    public List<Vector2> listTempOffsetMin;
    public List<Vector2> listTempOffsetMax;

    public GameObject contentScrollView;

    public RectTransform canvasRectTransform;

    public GameObject root;
    public GameObject upperRoot;

    public void TempOffset()
    {
        // Appends rather than replaces, so a second call adds another set after the first; list
        // index i matches menu i only after one call on empty lists.
        for (int i = 0; i < listGameObjectMenu.Count; i++)
        {
            listTempOffsetMin.Add(listGameObjectMenu[i].GetComponent<RectTransform>().offsetMin);
            listTempOffsetMax.Add(listGameObjectMenu[i].GetComponent<RectTransform>().offsetMax);
        }
    }

    public void ReturnToDefault()
    {   
        // Only index 0 goes to upperRoot; the loop below starts at 1 for that reason.
        listGameObjectMenu[0].transform.SetParent(upperRoot.transform);
        SetTransformToCenter(listGameObjectMenu[0]);
        SetSizeFitParent(listGameObjectMenu[0]);

        for (int i = 1; i < listGameObjectMenu.Count; i++)
        {
            listGameObjectMenu[i].transform.SetParent(root.transform);
            SetTransformToCenter(listGameObjectMenu[i]);
            SetSizeFitParent(listGameObjectMenu[i]);
        }
    }

    public void SetSizeToTempOffset(GameObject gameObject, Vector2 offsetMin, Vector2 offsetMax)
    {
        var rectTransform = gameObject.transform as RectTransform;
        rectTransform.offsetMin = offsetMin;
        rectTransform.offsetMax = offsetMax;
    }

    public void SetSizeFitParent(GameObject gameObject)
    {
        var rectTransform = gameObject.transform as RectTransform;
        rectTransform.offsetMin = new Vector2(0, 0f);
        rectTransform.offsetMax = new Vector2(0, 0f);
    }

    public void SetSizeMatchCanvas(GameObject gameObject)
    {
        var rectTransform = gameObject.transform as RectTransform;
        rectTransform.sizeDelta = new Vector2(canvasRectTransform.rect.width, canvasRectTransform.rect.height);
    }

    public void SetTransformToCenter(GameObject gameObject)
    {
        var rectTransform = gameObject.transform as RectTransform;
        // Anchors span the whole parent, so the zero offsets set by SetSizeFitParent make the
        // object fill it.
        rectTransform.anchorMax = new Vector2(1f,1f);
        rectTransform.anchorMin = new Vector2(0f,0f);
        rectTransform.pivot = new Vector2(0.5f,0.5f);
        rectTransform.localPosition = new Vector3(0f,0f,0f);
    }

    public void SetToScrollView()
    {
        for (int i = 0; i < listGameObjectMenu.Count; i++)
        {
            listGameObjectMenu[i].transform.SetParent(contentScrollView.transform);
            SetSizeMatchCanvas(listGameObjectMenu[i]);
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        SetToScrollView();
    }
    
}
