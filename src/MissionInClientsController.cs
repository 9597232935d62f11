/*
 * Sends mission completions to the server through RestAPIClient and keeps any that are still
 * unconfirmed in PlayerPrefs as one comma-joined list, so they can be sent again on the next
 * Start. One instance is kept across scene loads, and any duplicate destroys its own GameObject.
 * When RestAPIClient raises its success event, the code is removed from the pending list and a
 * per-mission flag key is set. Once that flag exists, CompleteMission never sends the code again.
 * Nothing is queued or sent while the stored "SourcePackgage" value is empty or equals
 * "google-play".
 */
using System;
using UnityEngine;

public class MissionInClientsController : MonoBehaviour
{
    protected static MissionInClientsController _instance;
    protected bool _enabled;

    /// <summary>
    /// Returns the cached instance if there is one, otherwise the first one found in the scene,
    /// otherwise a component added to a new empty GameObject.
    /// </summary>
    public static MissionInClientsController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MissionInClientsController>();

                if (_instance == null)
                {
                    var singletonObject = new GameObject();

                    _instance = singletonObject.AddComponent<MissionInClientsController>();
                }
            }
            return _instance;
        }
    }
    /// <summary>
    /// The first instance to wake becomes the singleton and is marked DontDestroyOnLoad, while
    /// later ones destroy their whole GameObject.
    /// </summary>
    protected virtual void Awake()
    {
        if (!Application.isPlaying) return;

        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(transform.gameObject);
            _enabled = true;
        }

        else if (this != _instance)
        {
            Destroy(this.gameObject);
        }
    }

    [SerializeField]
    public bool isTesting;
    private string global_source;

    [SerializeField]
    private string testingSourcePackage = "com.example.testapp";

    private string key_complete_when_no_internet = "MissionCompleteWhenNoInternet";
    
    // Use this for initialization
    public void Start () {
        GetMissionCompleteNotPutToServer();
        RestAPIClient.OnMissionCompletePutSuccess += PutMissionCompleteSuccess;
    }

    /// <summary>
    /// Counts the commas to size the array, then splits codes off the front of the string. For
    /// "a,b,c" the count is 2, so the loop handles "a" and "b" and the remainder "c" is handled
    /// last. A value of a single space counts as empty.
    /// </summary>
    private void GetMissionCompleteNotPutToServer()
    {
        if (PlayerPrefs.HasKey(key_complete_when_no_internet))
        {
            var missionnames = PlayerPrefs.GetString(key_complete_when_no_internet);

            if (String.IsNullOrEmpty(missionnames) || missionnames == " ")
                return;

            string input = missionnames;

            int count = 0;

            for (int i = 0; i < missionnames.Length; i++)
            {
                if (missionnames[i] == ',')
                {
                    count++;
                }
            }

            string[] splitedMissions = new string[count + 1];

            for (int i = 0; i < count; i++)
            {
                splitedMissions[i] = input.Substring(0, input.IndexOf(","));
                input = input.Remove(0, input.IndexOf(",") + 1);
                // CompleteMission appends only codes that are not already listed, so a retry
                // resends each code without duplicating it in the list.
                CompleteMission(splitedMissions[i]);
            }

            splitedMissions[count] = input;
            CompleteMission(splitedMissions[count]);
        }
    }

    private void PutMissionCompleteSuccess(string missionCode)
    {
        string key = String.Format("offerWall_MissionCompleted_{0}", missionCode);

        string pendingCodes = PlayerPrefs.GetString(key_complete_when_no_internet);
        // Deleting the key once the list is empty makes CompleteMission start a fresh list rather
        // than append to an empty string.
        pendingCodes = RemoveStringFromString(pendingCodes, missionCode);

        if (String.IsNullOrEmpty(pendingCodes))
        {
            PlayerPrefs.DeleteKey(key_complete_when_no_internet);
        }
        else PlayerPrefs.SetString(key_complete_when_no_internet, pendingCodes);

        PlayerPrefs.SetInt(key, 1);
    }

    public void CompleteMission(string missionCode)
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("SourcePackgage")) || PlayerPrefs.GetString("SourcePackgage") == "google-play" || PlayerPrefs.GetString("SourcePackgage") == string.Empty)
        {
            return;
        }

        string key = String.Format("offerWall_MissionCompleted_{0}", missionCode);
        // The flag is set only by PutMissionCompleteSuccess, so missions the server has confirmed
        // are skipped here.
        if (!PlayerPrefs.HasKey(key))
        {
            if (!PlayerPrefs.HasKey(key_complete_when_no_internet))
            {
                PlayerPrefs.SetString(key_complete_when_no_internet, missionCode);
            }
            else
            {
                // Wrapping both sides in commas matches whole codes only, so "a" does not match
                // inside "ab,c".
                if (!("," + PlayerPrefs.GetString(key_complete_when_no_internet) + ",").Contains("," + missionCode + ","))
                {
                    var currentstr = PlayerPrefs.GetString(key_complete_when_no_internet);
                    string totalStr = String.Format("{0},{1}", currentstr, missionCode);
                    PlayerPrefs.SetString(key_complete_when_no_internet, totalStr);
                }
            }

            // The request is sent whether the code was just added or already pending.
            RestAPIClient.Instance.PutMissionComplete(missionCode);
        }
    }

    /// <summary>
    /// Removes the first code equal to child together with one adjacent comma. From "a,b,c",
    /// removing "b" gives "a,c", removing "a" gives "b,c", and removing "a" from "a" gives "".
    /// </summary>
    private string RemoveStringFromString(string parent,string child)
    {
        string result = parent;

        if (!("," + parent + ",").Contains("," + child + ","))
        {
            return parent;
        }

        // The padding adds a leading comma, so an index of 0 means child is first. Any other index
        // minus one is the position in parent of the comma before child. For "a,b,c" and "b" the
        // index is 2, and Remove(1, 2) gives "a,c".
        var index = ("," + parent + ",").IndexOf("," + child + ",", 0);
        var length = child.Length;
        if (index == 0)
        {
            int separator = 0;
            if (parent.Length == length)
            {
                separator = 0;
            }
            else
            {
                separator = 1;
            }
            result = result.Remove(index, length + separator);
        }
        else
        {
            int subtract = 1;
            result = result.Remove(index - subtract, length + subtract);
        }
        return result;
    }

    private void OnDestroy()
    {
        // Unsubscribes from the static event so it no longer calls back into a destroyed
        // component.
        RestAPIClient.OnMissionCompletePutSuccess -= PutMissionCompleteSuccess;
    }
}
