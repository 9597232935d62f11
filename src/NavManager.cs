using UnityEngine;

/// <summary>
/// The bottom navigation bar: one selected-state object per page of the scroll menu.
/// </summary>
public class NavManager : MonoBehaviour
{
    public static NavManager Instance;

    /// <summary>
    /// The item selected before the last click.
    /// </summary>
    public static int previousNavItem;

    public GameObject[] selectedItems;

    private int currentItem;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows item index alone as selected.
    /// </summary>
    public void SetUIButtonClicked(int index)
    {
        currentItem = index;
        for (int i = 0; i < selectedItems.Length; i++)
        {
            selectedItems[i].SetActive(i == index);
        }
    }

    public void BtnFuncItemClicked(int index)
    {
        previousNavItem = currentItem;
        SetUIButtonClicked(index);
        ScrollMenuManager.Instance.GoToScreenIndex(index);
    }
}
