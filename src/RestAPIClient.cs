/*
 * Talks to the offer wall server through coroutines and publishes the results as static events for
 * UI listeners. LoadOfferWall fetches the wall and creates it with a POST when the reply's code is
 * 404. It then rebuilds appInfo and numberOfMissionEachApp in the order of the server's adsGames
 * and downloads the icons one at a time. PutMission sends a PUT for a mission code and reports
 * success through a callback. Every request goes through Send, which disposes it and hands back
 * text or bytes, and Parse, which turns the text into the reply types declared here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


[Serializable]
public class RequesterInfo
{
    public string status;
    public int code;
    public string message;
    public OfferWallInfo data;
}

[Serializable]
public class OfferWallInfo
{
    public string id;
    public string deviceId;
    public string gamePackage;
    public string installedFromPackage;
    public List<AppInfoRequest> adsGames = new List<AppInfoRequest>();
}

[Serializable]
public class MissionInfoRequest
{
    public string code;
    public string name;
    public string command;
    public string reward;
    public bool finished;
    public bool claimed;
    public string rewardKind;
}


[Serializable]
public class ResultWhenPostOrPut
{
    public string status;
    public int code;
    public string message;
}

/// <summary>
/// The offer wall server's client: this device's wall for this game, its apps' icons, and the
/// missions reported complete here or claimed from the wall.
/// </summary>
public class RestAPIClient : PersistentSingleton<RestAPIClient>
{
    /// <summary>
    /// The server's base address, a setting.
    /// </summary>
    public static string uri = "http://127.0.0.1:9944/";

    public static event Action<string> OnMissionCompletePutSuccess;
    public static event Action<bool> WhenHasOfferWall;
    public static event Action<int, Sprite> OnIconLoaded;
    public static event Action<bool> OnOfferWallLoaded;

    public List<AppInfo> appInfo = new List<AppInfo>();
    public List<int> numberOfMissionEachApp = new List<int>();

    /// <summary>
    /// Query string naming this device and this game, with both values escaped so they can sit in a
    /// URL.
    /// </summary>
    private static string Device
    {
        get { return "deviceId=" + Uri.EscapeDataString(SystemInfo.deviceUniqueIdentifier) + "&gamePackage=" + Uri.EscapeDataString(Application.identifier); }
    }

    /// <summary>
    /// Loads the wall, creating it on the server the first time; with refresh the icons already
    /// held are kept.
    /// </summary>
    public void GetOfferWallInfo(bool refresh)
    {
        StartCoroutine(LoadOfferWall(refresh));
    }

    public void PutMissionComplete(string code)
    {
        // OnMissionCompletePutSuccess is raised only when the PUT succeeds; on failure nothing is
        // raised.
        StartCoroutine(PutMission(code, "complete", done =>
        {
            if (done)
            {
                OnMissionCompletePutSuccess?.Invoke(code);
            }
        }));
    }

    public void ClaimMission(string code, Action<bool> done)
    {
        StartCoroutine(PutMission(code, "claim", done));
    }

    private IEnumerator LoadOfferWall(bool refresh)
    {
        string reply = null;
        yield return Send(UnityWebRequest.Get(uri + "offerwall?" + Device), text => reply = text);
        RequesterInfo wall = Parse<RequesterInfo>(reply);
        // A 404 in the body means no wall exists yet for this device and game; Send passes error
        // bodies through, so this code can be read.
        if (wall != null && wall.code == 404)
        {
            var info = new OfferWallInfo { deviceId = SystemInfo.deviceUniqueIdentifier, gamePackage = Application.identifier, installedFromPackage = UtmHelper.GetUTMInfo() };
            yield return Send(JsonRequest(uri + "offerwall", "POST", JsonUtility.ToJson(info)), text => reply = text);
            CreateOfferWallSuccess created = Parse<CreateOfferWallSuccess>(reply);
            // Cleared so that a failed creation or refetch ends in the failure branch below
            // instead of reusing the 404 reply.
            wall = null;
            if (created != null && created.data != null)
            {
                // Stores the server's sourceInstalled value in PlayerPrefs under exactly this key.
                PlayerPrefs.SetString("SourcePackgage", created.data.sourceInstalled);
                yield return Send(UnityWebRequest.Get(uri + "offerwall?" + Device), text => reply = text);
                wall = Parse<RequesterInfo>(reply);
            }
        }
        // With no reply, a non-200 code or no data, false goes to both events and appInfo keeps
        // its previous contents.
        if (wall == null || wall.code != 200 || wall.data == null)
        {
            OnOfferWallLoaded?.Invoke(false);
            WhenHasOfferWall?.Invoke(false);
            yield break;
        }

        // Icons from the previous load, keyed by package name and captured before the lists are
        // replaced; if a package appears twice, the later entry wins.
        var held = new Dictionary<string, Sprite>();
        foreach (AppInfo app in appInfo)
        {
            held[app.packageName] = app.icon;
        }
        // New lists are assigned rather than cleared, so an older load that is still downloading
        // icons can tell it has been superseded.
        appInfo = new List<AppInfo>();
        numberOfMissionEachApp = new List<int>();
        foreach (AppInfoRequest app in wall.data.adsGames)
        {
            var missions = app.missions.ConvertAll(m => new MissionInfo(m.name, m.reward, m.finished, m.claimed, m.command, app.package, m.rewardKind, m.code));
            appInfo.Add(new AppInfo(null, app.name, missions, app.package, app.invisibled));
            numberOfMissionEachApp.Add(missions.Count);
        }
        // Listeners hear about the load before any icon arrives, so they build with null icons,
        // which are then filled in by index through OnIconLoaded.
        OnOfferWallLoaded?.Invoke(true);
        WhenHasOfferWall?.Invoke(appInfo.Count > 0);

        List<AppInfo> apps = appInfo;
        for (int i = 0; i < apps.Count; i++)
        {
            // Only on refresh is a non-null icon for the same package reused without a download.
            if (refresh && held.TryGetValue(apps[i].packageName, out Sprite icon) && icon != null)
            {
                apps[i].icon = icon;
                OnIconLoaded?.Invoke(i, icon);
                continue;
            }
            int index = i;
            byte[] image = null;
            // The text is ignored; the bytes are null when the request failed, which leaves this
            // app's icon null.
            yield return Send(UnityWebRequest.Get(wall.data.adsGames[i].avatarUrl), text => { }, bytes => image = bytes);
            var texture = new Texture2D(2, 2);
            // apps == appInfo is false once a newer load has replaced the list, so a stale
            // download neither writes into the new list nor announces one of its indexes.
            if (image != null && texture.LoadImage(image) && apps == appInfo)
            {
                apps[index].icon = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                OnIconLoaded?.Invoke(index, apps[index].icon);
            }
        }
    }

    private IEnumerator PutMission(string code, string action, Action<bool> done)
    {
        string reply = null;
        // Example: code "a b" with action claim becomes
        // offerwall/missions/a%20b/claim?deviceId=...; the body is an empty JSON object.
        yield return Send(JsonRequest(uri + "offerwall/missions/" + Uri.EscapeDataString(code) + "/" + action + "?" + Device, "PUT", "{}"), text => reply = text);
        ResultWhenPostOrPut result = Parse<ResultWhenPostOrPut>(reply);
        // Success means the JSON body's code is 200, not the HTTP status; no reply counts as
        // failure.
        done(result != null && result.code == 200);
    }

    private static UnityWebRequest JsonRequest(string address, string method, string json)
    {
        // Put attaches an upload handler that carries the JSON; the method is then overwritten, so
        // a POST sends the same body.
        UnityWebRequest request = UnityWebRequest.Put(address, json);
        request.method = method;
        request.SetRequestHeader("Content-Type", "application/json");
        return request;
    }

    /// <summary>
    /// The reply's text (and bytes, when asked), or null when the server could not be reached.
    /// </summary>
    private static IEnumerator Send(UnityWebRequest request, Action<string> text, Action<byte[]> bytes = null)
    {
        using (request)
        {
            yield return request.SendWebRequest();
            // A responseCode of 0 means no HTTP response arrived; any status, including 404 or
            // 500, still yields its body text.
            bool answered = request.responseCode != 0;
            text(answered ? request.downloadHandler.text : null);
            // Bytes also require no error, so an error page is never passed on as image data.
            bytes?.Invoke(answered && request.error == null ? request.downloadHandler.data : null);
        }
    }

    /// <summary>
    /// Null without a reply.
    /// </summary>
    private static T Parse<T>(string json) where T : class
    {
        return string.IsNullOrEmpty(json) ? null : JsonUtility.FromJson<T>(json);
    }
}
