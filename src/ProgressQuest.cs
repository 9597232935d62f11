/*
 * Grants the two milestone rewards on the daily quest progress strip and holds the slider and
 * icons that QuestManager draws into. Each reward has a PlayerPrefs flag, and an open call pays
 * out only while its flag is 0. ResetRewardQuest clears both flags for the next cycle.
 */
using Elite.Data;
using UnityEngine;
using UnityEngine.UI;

public class ProgressQuest : MonoBehaviour {

    public static ProgressQuest instance;

    public Slider slideProgressQuest;
    public Image[] listIcon;
    public GameObject iconTickR1;
    public GameObject iconTickR3;
    public GameObject popupReaward;
    public GameObject rewardR1, rewardR3;

    /// <summary>
    /// PlayerPrefs keys; a value of 1 means that milestone reward has been paid this cycle.
    /// </summary>
    const string rewardQuestR1 = "RQR1";
    const string rewardQuestR3 = "RQR3";

    private void Awake()
    {
        if (instance == null)
        {
            // The first instance becomes the static one; OnDestroy clears it.
            instance = GetComponent<ProgressQuest>();
        }

        slideProgressQuest.value = 0f;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void ResetRewardQuest()
    {
        iconTickR1.SetActive(false);
        iconTickR3.SetActive(false);

        PlayerPrefs.SetInt(rewardQuestR1, 0);
        PlayerPrefs.SetInt(rewardQuestR3, 0);
    }

    public void OpenR1()
    {
        // A missing key reads as 0, so the first call on a fresh install pays out.
        if(PlayerPrefs.GetInt(rewardQuestR1) == 0)
        {
            iconTickR1.SetActive(true);
            PlayerPrefs.SetInt(rewardQuestR1, 1);
            War.Logger.Log("Add gold 1000");
            // Adds 1000 stars and opens the popup with the first reward panel.
            GameUnit.Instance.AddStar(1000);
            rewardR1.SetActive(true);
            rewardR3.SetActive(false);
            popupReaward.SetActive(true);
        }
    }

    public void OpenR3()
    {
        if (PlayerPrefs.GetInt(rewardQuestR3) == 0)
        {
            // The final milestone also ticks the first one and adds 2500 stars.
            iconTickR1.SetActive(true);
            iconTickR3.SetActive(true);
            PlayerPrefs.SetInt(rewardQuestR3, 1);
            War.Logger.Log("Add gold 2500");
            GameUnit.Instance.AddStar(2500);
            rewardR1.SetActive(false);
            rewardR3.SetActive(true);
            popupReaward.SetActive(true);
        }
    }
}
