/*
 * On start, additively loads four preview scenes, ScenePreview_00 through ScenePreview_03, each
 * from its own coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdvancedTechUI : MonoBehaviour
{
    void Start()
    {
        LoadPreviewScene();
    }

    void LoadPreviewScene ()
    {
        for (int i = 0; i < 4; i++)
        {
            StartCoroutine(WaitLoad(i));
        }
    }


    IEnumerator WaitLoad(int index)
    {
        // Index 2 waits three end-of-frame points, so each scene's load starts one frame after the
        // previous one.
        for (int i = 0; i < index+1; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        SceneManager.LoadSceneAsync($"ScenePreview_0{index}" , LoadSceneMode.Additive);
    }
}
