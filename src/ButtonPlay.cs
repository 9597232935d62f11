/*
 * Opens the map selection popup and plays a click sound.
 */
using UnityEngine;

public class ButtonPlay : MonoBehaviour
{
    public void OnClickPlay()
    {
        ZUIManager.Instance.OpenPopup("UISelectMap");
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }
}
