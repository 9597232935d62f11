using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SetLastLevelUnlock : MonoBehaviour
{
    public LinesController linesController;
    public List<Transform> mylist =new List<Transform>();
    public List<Transform> mylistUnlock = new List<Transform>();
    public List<Transform> mylist2 = new List<Transform>();

    void Start()
    {
        SetPosLastUnlock();   
    }

    public void SetPosLastUnlock()
    {

        // The lists are never cleared, so each call appends the children again. The first pass
        // stays at the low indexes, so the lookups below still hit the same objects.
        int childCount = transform.childCount;
        for(var i = 0; i < childCount; i++)
        {
            Transform child = transform.GetChild(i);
            // Each child must have at least five children. Indexes 3 and 4 are the two labels, and
            // index 1 is hidden on the last unlocked level.
            mylist.Add(child.GetChild(3));
            mylistUnlock.Add(child.GetChild(1));
            mylist2.Add(child.GetChild(4));
        }
        
        // Để ẩn hiện UI chữ giữa hai thanh Loading-----------------------------------------

        for (int i = 0; i < mylist.Count; i++)
        {
            // Ẩn tất cả chữ trước
            mylist[i].gameObject.SetActive(false);
            mylist2[i].gameObject.SetActive(false);
        }
        // Lines are refreshed after every label is hidden and before the last unlocked level's
        // labels are shown.
        linesController.UpdateLines(); // Cập nhật các đường thẳng theo map

        // Hiện chữ cuối cùng khi unlock
        mylist[LevelsMap._instance.LevelHighest - 1].gameObject.SetActive(true);
        // Same 1-based index as the line above: level 1 is element 0, so LevelHighest must run
        // from 1 to the child count.
        mylist2[LevelsMap._instance.LevelHighest - 1].gameObject.SetActive(true);
        mylistUnlock[LevelsMap._instance.LevelHighest - 1].gameObject.SetActive(false);
    }
}
