/*
 * Button handler that starts a trial flight: it picks the aircraft by index, sets the try flag,
 * loads the Loading scene and plays a click.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Elite.Data;

public class EventPresentAircraft : MonoBehaviour {
    public void OnClickTryPlaneEvent(int index)
    {
        AirCraftHandler.Instance.ChooseAirCraft((AirCraftKind)index);
        StepBarSelectPlane.isTryPlayGame = true;
        SceneManager.LoadScene("Loading");

        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }

}
