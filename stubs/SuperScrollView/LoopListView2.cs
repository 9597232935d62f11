// Stand-in for SuperScrollView's list view: no viewport and nothing drawn, so every index from 0 to
// the count minus one is shown through the callback; rows past the count are let go (inactive) and
// reused by NewListViewItem.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    [Serializable]
    public class ItemPrefabConfData
    {
        public GameObject mItemPrefab;
    }

    /// <summary>Carried by a row prefab.</summary>
    public class LoopListViewItem2 : MonoBehaviour
    {
        internal string prefabName;
    }

    /// <summary>Sits on the list's ScrollRect; rows go under its content.</summary>
    public class LoopListView2 : MonoBehaviour
    {
        public List<ItemPrefabConfData> ItemPrefabDataList = new List<ItemPrefabConfData>();

        Func<LoopListView2, int, LoopListViewItem2> getItem;
        int count;
        readonly List<LoopListViewItem2> shown = new List<LoopListViewItem2>(), free = new List<LoopListViewItem2>();

        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex)
        {
            getItem = onGetItemByIndex;
            SetListItemCount(itemTotalCount);
        }

        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            LoopListViewItem2 item = free.Find(i => i.prefabName == itemPrefabName);
            if (item != null) free.Remove(item);
            else
            {
                GameObject prefab = ItemPrefabDataList.Find(d => d.mItemPrefab.name == itemPrefabName).mItemPrefab;
                item = Instantiate(prefab, GetComponent<ScrollRect>().content).GetComponent<LoopListViewItem2>();
                item.prefabName = itemPrefabName;
            }
            item.gameObject.SetActive(true);
            return item;
        }

        public void SetListItemCount(int itemCount, bool resetPos = true)
        {
            count = itemCount;
            RefreshAllShownItemWithFirstIndex(0);
        }

        public void RefreshAllShownItemWithFirstIndex(int firstItemIndex)
        {
            if (getItem == null) return;
            foreach (LoopListViewItem2 item in shown) item.gameObject.SetActive(false);
            free.AddRange(shown);
            shown.Clear();
            for (int i = 0; i < count; i++) shown.Add(getItem(this, i));
        }
    }
}
