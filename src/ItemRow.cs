/*
 * Component exposing a serialized, inspector-editable list of Ranking entries for one row.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemRow : MonoBehaviour
{
    public List<Ranking> mItemList;



}
