/*
 * Switches between a quest tab and an achievement tab: each click handler shows its own tab and
 * highlight, hides the other pair, then plays the click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIQuestAchievement : MonoBehaviour
{
    public GameObject lightQuest;
    public GameObject lightAchievement;
    public GameObject tabQuest;
    public GameObject tabAchievement;

    public void OnClickTabQuest()
    {
        lightQuest.SetActive(true);
        lightAchievement.SetActive(false);
        tabQuest.SetActive(true);
        tabAchievement.SetActive(false);
        // The sound is skipped, not an error, when no SoundBase instance exists; the tab swap
        // above has already happened.
        if(SoundBase._instance == null) {
            return;
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }

    public void OnClickTabAchievement()
    {
        lightQuest.SetActive(false);
        lightAchievement.SetActive(true);
        tabQuest.SetActive(false);
        tabAchievement.SetActive(true);
        if(SoundBase._instance == null) {
            return;
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }
}
