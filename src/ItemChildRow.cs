/*
 * Component holding an item index, -1 until SetItemData runs; Init does nothing.
 */
using UnityEngine;

public class ItemChildRow : MonoBehaviour
{

    int mItemDataIndex = -1;
    
    public void Init()
    {

    }

    public void SetItemData(int itemIndex)
    {
        mItemDataIndex = itemIndex;
    }


}
