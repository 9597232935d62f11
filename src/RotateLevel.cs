/*
 * Reads the stored top-level index from PlayerPrefs in Awake, then in Start gathers the direct
 * children into mylist and plays the "TopLVunlock" state on the Animator at that index among the
 * Animators found in its hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RotateLevel : MonoBehaviour
{

    private int LevelTop;
    public List<Transform> mylist = new List<Transform>();
    void Awake()
    {
        LevelTop = PlayerPrefs.GetInt(DataPlayerPrefs.KEY_TOP);
    }

    void Start()
    {
        int childCount = transform.childCount;
        for (var i = 0; i < childCount; i++)
        {
            Transform child = transform.GetChild(i);
            mylist.Add(child);
            for(int j = 0; j < mylist.Count; j++)
            {
                var anim = GetComponentsInChildren<Animator>();
                anim[LevelTop].Play("TopLVunlock");
            }
        }
    }
}
