using System.Collections.Generic;
using UnityEngine;

public class ItemRow2 : MonoBehaviour
{
    /// <summary>
    /// Serialized list of ItemRankingLocal entries.
    /// </summary>
    public List<ItemRankingLocal> mItemList;



}
