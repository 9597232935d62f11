/*
 * Pulses this object on click: scales to 1.05 over 0.1 seconds, then back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ClickButtonSetup : MonoBehaviour
{
    
  public void ScaleButtonWhenClick(){
    transform.DOScale(new Vector3(1.05f, 1.05f, 1.05f), 0.1f).OnComplete(() =>
        {
          transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
        }
      );
    }
}
