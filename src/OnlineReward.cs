/*
 * Runs a four-slot reward panel driven by OnlineReWardControl.totalTime. One frame after Start it
 * restores claimed slots from PlayerPrefs and, once totalTime has reached 3600, enables the
 * unclaimed ones. While totalTime stays under 3601, Update enables the buttons whose thresholds
 * have been reached. Every 20th frame with the popup shown, it also displays the time as hh:mm:ss.
 * Claim grants the slot's reward, marks it Done, and hides the notification once all four buttons
 * are disabled. It then saves the claim.
 */
using UnityEngine;
using UnityEngine.UI;
using Elite.Data;
using System;
using System.Collections;
using DG.Tweening;

public class OnlineReward : MonoBehaviour
{
    public Text textTimeReward;
    public Button[] buttonClaim;
    [SerializeField]
    private bool[] isClaimed;

    /// <summary>
    /// Thresholds in the same units as totalTime. Slots 0 to 3 are indexed directly, so each array
    /// needs four entries.
    /// </summary>
    [SerializeField]
    private int[] timeToReward;
    [SerializeField]
    private Text[] textDoneClaim;
    public Image notifine;
    /// <summary>
    /// Claim invokes this delegate, so it needs Check attached, which DelayEndFame does.
    /// </summary>
    Action checkNotifine;
    public GameObject PopUp;
    int hour = 0;
    int minute = 0;
    int second = 0;
    string clock = "{0:00}:{1:00}:{2:00}";
    public const string KEY_BUTTONCLAIM = "IsCalaimed.{0}.OnlineReward";
    void Start()
    {
        StartCoroutine(DelayEndFame());
    }
    IEnumerator DelayEndFame()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < 4; i++)
        {
            // GetInt returns 0 for a missing key, so a slot never claimed reads as unclaimed. Slot
            // 2 uses the key IsCalaimed.2.OnlineReward.
            int dataButtonClaim = PlayerPrefs.GetInt(string.Format(KEY_BUTTONCLAIM,i));
            if (dataButtonClaim == 1)
            {
                isClaimed[i] = true;
                buttonClaim[i].interactable = false;
                textDoneClaim[i].text = string.Format("Done");
            }
            else if (PersistentSingleton<OnlineReWardControl>.Instance.totalTime >= 3600)
            {
                buttonClaim[i].interactable = true;
                textDoneClaim[i].text = string.Format("Claim");
                notifine.gameObject.SetActive(true);
            }
        }
        // Check runs before being attached, so the notification dot reflects the restored state.
        Check();
        checkNotifine += Check;
    }

    private void OnDestroy()
    {
        checkNotifine -= Check;
    }

    void Update()
    {
        // From 3601 on, the countdown text freezes and threshold checks stop, and slots are
        // enabled only by the startup loop.
        if (PersistentSingleton<OnlineReWardControl>.Instance.totalTime < 3601)
        {
            ReciveReward();
            if (PopUp.activeInHierarchy && Time.frameCount % 20 == 0)
            {
                // For totalTime 3725: hour is 1, 3725 % 3600 = 125 gives minute 2 and second 5, so
                // the text shows 01:02:05.
                hour = Mathf.FloorToInt(PersistentSingleton<OnlineReWardControl>.Instance.totalTime / 3600.0F);
                minute = Mathf.FloorToInt(PersistentSingleton<OnlineReWardControl>.Instance.totalTime % 3600.0F / 60.0F);
                second = Mathf.FloorToInt(PersistentSingleton<OnlineReWardControl>.Instance.totalTime % 3600.0F % 60.0F);
                textTimeReward.text = string.Format(clock, hour, minute, second);
            }
        }
    }

    void Check()
    {
        // Check only ever hides the notification, and only when none of the four buttons can be
        // pressed.
        if (!buttonClaim[0].interactable && !buttonClaim[1].interactable && !buttonClaim[2].interactable && !buttonClaim[3].interactable)
        {
            notifine.gameObject.SetActive(false);
        }
    }

    void ReciveReward()
    {
        // isClaimed keeps a button that was enabled or claimed from being enabled again; the claims
        // are stored in PlayerPrefs.
        if (PersistentSingleton<OnlineReWardControl>.Instance.totalTime >= timeToReward[0] && !isClaimed[0])
        {
            buttonClaim[0].interactable = true;
            notifine.gameObject.SetActive(true);
            isClaimed[0] = true;
        }
        if (PersistentSingleton<OnlineReWardControl>.Instance.totalTime >= timeToReward[1] && !isClaimed[1])
        {
            buttonClaim[1].interactable = true;
            notifine.gameObject.SetActive(true);
            isClaimed[1] = true;
        }
        if (PersistentSingleton<OnlineReWardControl>.Instance.totalTime >= timeToReward[2] && !isClaimed[2])
        {
            buttonClaim[2].interactable = true;
            notifine.gameObject.SetActive(true);
            isClaimed[2] = true;
        }
        if (PersistentSingleton<OnlineReWardControl>.Instance.totalTime >= timeToReward[3] && !isClaimed[3])
        {
            buttonClaim[3].interactable = true;
            notifine.gameObject.SetActive(true);
            isClaimed[3] = true;
        }
    }

    /// <summary>
    /// st is the slot index from 0 to 3: 500 stars, 1000 stars, one normal box or two normal boxes.
    /// </summary>
    public void Claim(int st)
    {
        switch (st)
        {
            case 0:
                PersistentSingleton<GameUnit>.Instance.AddStar(500);
                break;
            case 1:
                PersistentSingleton<GameUnit>.Instance.AddStar(1000);
                break;
            case 2:
                PersistentSingleton<GameUnit>.Instance.AddNormalBox(1);
                break;
            case 3:
                PersistentSingleton<GameUnit>.Instance.AddNormalBox(2);
                break;
        }
        buttonClaim[st].interactable = false;
        textDoneClaim[st].text = string.Format("Done");
        checkNotifine();
        // The flag is saved after the reward, so on the next start the startup loop shows this
        // slot as Done.
        PlayerPrefs.SetInt(string.Format(KEY_BUTTONCLAIM, st), 1);
    }
}
