using System.Collections.Generic;
using UnityEngine;

public class ItemRow2 : MonoBehaviour
{
    /// <summary>
    /// Serialized list of the local ranking rows.
    /// </summary>
    public List<Ranking> mItemList;



}
