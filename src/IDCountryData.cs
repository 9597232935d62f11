/*
 * Lazily builds a name-to-sprite lookup from the serialized sprite array, so CheckLoad must run
 * before anything reads Sprites.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "IDCountryData", menuName = "GameData/IDCountryData")]
public class IDCountryData : ScriptableObject
{
    #region ---Variable--- 

    public Dictionary<string,Sprite> Sprites;
    public Sprite[] ListSprites;


    #endregion
    public void CheckLoad()
    {
        if (Sprites == null)
        {
            if (ListSprites != null)
            {
                Debug.Log("Init dictionary");
                Sprites = new Dictionary<string, Sprite>();
                for (int i = 0; i < ListSprites.Length; i++)
                {
                    // Indexer assignment rather than Add, so a later sprite with a duplicate name
                    // replaces the earlier one instead of throwing.
                    Sprites[ListSprites[i].name] = ListSprites[i];
                }
            }
            else
            {
                Debug.Log("ListSprites is null");
            }
        }
    }

}
