/*
 * The first instance to wake hides itself at once. Later instances show groupHide, then hide
 * themselves after one second.
 */
using DG.Tweening;
using UnityEngine;

public class HideBoxMenu : MonoBehaviour
{
    public GameObject groupHide;
    /// <summary>
    /// Static and never reset here, so it stays set across instances.
    /// </summary>
    public static bool flagOpen = false;

    void Awake()
    {
        if(!flagOpen)
        {
            flagOpen = true;
            this.gameObject.SetActive(false);
        }
        else
        {
            groupHide.SetActive(true);
            DOVirtual.DelayedCall(1f, delegate{
                this.gameObject.SetActive(false);
            });
        }
    }
}
