/*
 * Shows the signed-in player's name, ID code, country flag and avatar, and lets the name be
 * edited. Start copies the account values into private fields, routes the input field's end-edit
 * to SumitName, subscribes SetDataChangeName to ChangeName, then starts two coroutines: one fills
 * the texts and flag after the frame ends, the other asks for the avatar 0.1 s later. Update polls
 * the avatar cache until the sprite for fbID appears. A non-empty submitted name is stored on the
 * account and raises ChangeName, which refreshes the texts and sends a "change_name" update.
 */
using Elite.Data;
using ZenveZa;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileRanking : SgkSingleton<ProfileRanking>
{
    public Text txtName;
    public InputField inputField;

    public Text txtIDInProfile;
    public System.Action ChangeName;
    public Image CoInProfile;
    public Image avartar;
    public bool isShowRanking = false;

    #region private
    string fbID;
    string onlineCode;
    string onlineName;
    string onlineCountry;
    bool isLoaded;
    public IDCountryData iDCountryData;
    #endregion


    #region Unity methods
    // Start is called before the first frame update
    void Start()
    {
        fbID = AccountManager.Instance.FbId;
        onlineCode = AccountManager.Instance.Code.ToString();
        onlineName = AccountManager.Instance.Name;
        onlineCountry = OnlineCache.Country;
        // Assigning a new SubmitEvent replaces the field's existing end-edit event, so SumitName
        // is its only listener.
        InputField.SubmitEvent submitEvent = new InputField.SubmitEvent();
        submitEvent.AddListener(SumitName);
        inputField.onEndEdit = submitEvent;
        ChangeName += SetDataChangeName;
        StartCoroutine(SetData());
        StartCoroutine(DelaySetData());
     
    }
	void OnDestroy()
	{
        ChangeName -= SetDataChangeName;
    }

	public void Update()
	{
        // Once the sprite is applied, isLoaded stops the lookup; with an empty fbID the check
        // never passes and polling goes on each frame.
        if (!isLoaded)
        {
            if(fbID.Length > 0 && CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey(fbID))
            {
                avartar.sprite = CacheAvatarManager.Instance.dictImageDownloaded[fbID];
                isLoaded = true;
            }
        }
    }
    #endregion
    #region Onclick
    public void ButtonProfile()
    {
        ZUIManager.Instance.OpenPopup("UIProfile");
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }
    #endregion
    #region Methods
    IEnumerator SetData()
    {
        yield return new WaitForEndOfFrame();
        iDCountryData.CheckLoad();
        txtName.text = onlineName;
        inputField.text = onlineName;

        txtIDInProfile.text = "ID: " + onlineCode;
        if (!string.IsNullOrEmpty(onlineCountry))
        {
            // Flag keys are looked up in lower case; an unknown country gets a null sprite from
            // GetSpriteCountry.
            CoInProfile.sprite = GetSpriteCountry(onlineCountry.ToLower());
        }
    }
    IEnumerator DelaySetData()
    {
        yield return new WaitForSeconds(0.1f);
        LoadAvatar(fbID);

    }
    public void SetDataChangeName()
    {
        Debug.Log("name done enter");
        string userName = AccountManager.Instance.Name;
        inputField.text = userName;
        txtName.text = userName;
        AccountManager.Instance.UpdateToServer("change_name");

    }
    void SumitName(string value)
    {
       
        // An empty entry is rejected and the field reverts to the last accepted name.
        if (value.Length > 0)
        {
            AccountManager.Instance.Name = value;
            onlineName = value;
            txtName.text = value;
            inputField.text = value;
            ChangeName();
        }
        else
        {
            inputField.text = onlineName;
        }
    }

    /// <summary>
    /// A null or empty ID shows the default avatar, and a cached ID is shown at once. Otherwise a
    /// download is requested under that ID, and when the ID is fbID, Update applies the sprite once
    /// it reaches the cache.
    /// </summary>
    public void LoadAvatar(string ID)
    {
        if (!string.IsNullOrEmpty(ID))
        {
            if (CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey(ID))
            {
                avartar.sprite = CacheAvatarManager.Instance.dictImageDownloaded[ID];
            }
            else
            {
                CacheAvatarManager.Instance.DownloadImageFormUrl("https://graph.facebook.com/" + ID + "/picture?type=small&width=135&height=135", ID);
            }
        }
        else
        {
            avartar.sprite = CacheAvatarManager.Instance.defaultAvatar;
        }

    }

    public Sprite GetSpriteCountry(string nameCountry)
    {
        iDCountryData.CheckLoad();
        if (iDCountryData.Sprites.ContainsKey(nameCountry))
        {
            return iDCountryData.Sprites[nameCountry];
        }
        else
        {
            return null;
        }
    }

    #endregion
}
