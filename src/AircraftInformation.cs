/*
 * Fills a details panel for whichever aircraft the aircraft handler currently marks as chosen:
 * star icons, one model object, name and description. OnEnable redraws only when the chosen kind
 * changed, and UpdateInformation reads the aircraft record to set everything. OnClickTry raises a
 * static try-mode flag and loads the loading scene, unless the record is a "Coming Soon"
 * placeholder.
 */
using Elite.Data;

using I2.Loc;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AircraftInformation : MonoBehaviour
{
    public GameObject[] StarObjects;
    public GameObject[] ListAircraft;
    public Text aircraftName;
    public Text aircraftDesc;
    private AirCraftKind _currentInforIndex = (AirCraftKind)(-1);
    private bool _isComingSoon;
    
    private void OnEnable()
    {
        // Redraws only when the chosen aircraft differs from the one last shown; -1 is no kind, so the
        // first enable always draws.
        var index = PersistentSingleton<AirCraftHandler>.Instance.GetChoosingAirCraft();

        if (_currentInforIndex != index)
        {
            _currentInforIndex = index;
            UpdateInformation();
        }
    }

    private void UpdateInformation()
    {
        var airCraft = PersistentSingleton<AirCraftHandler>.Instance.GetAirCraft(_currentInforIndex);

        // One star fewer than the rank is lit: starRank 3 turns on the first two star objects, and
        // rank 1 shows none.
        var starCount = airCraft.starRank - 1;

        for (int i = 0; i < StarObjects.Length; i++)
        {
            StarObjects[i].SetActive(i < starCount);
        }
        // The kind's integer value indexes the model list; kinds past its end fall through to the
        // last model.
        if ((int)_currentInforIndex < ListAircraft.Length)
        {
            for (int i = 0; i < ListAircraft.Length; i++)
            {
                ListAircraft[i].SetActive(i == (int)_currentInforIndex);
            }
        }
        else
        {
            // Every model except the last is hidden, and the last one is shown as the fallback.
            for (int i = 0; i < ListAircraft.Length - 1; i++)
            {
                ListAircraft[i].SetActive(false);
            }
            ListAircraft[ListAircraft.Length - 1].SetActive(true);
        }
        aircraftName.text = airCraft.name;
        aircraftDesc.text = airCraft.description;
        // The placeholder state is read from the name text itself, and OnClickTry checks it.
        _isComingSoon = airCraft.name.Equals("Coming Soon");
    }

    public void OnClickTry()
    {
        if (!_isComingSoon)
        {
            // A static flag, so it is still readable after the scene load that follows.
            StepBarSelectPlane.isTryPlayGame = true;
            SceneManager.LoadScene("Loading");
        }
        
        // The click sound plays even when a placeholder blocks the load.
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }
    
    public void PlaySoundClick()
    {
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }
}
