using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


/// <summary>
/// These are [Serializable] with public fields so Unity's serializer can fill them. Renaming a
/// field changes the key it maps to.
/// </summary>
[Serializable]
public class RequesterInfo
{
    public string status;
    public int code;
    public string message;
    public ClientDataOfferWall data;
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
    /// <summary>
    /// The reward is kept as text, not a number.
    /// </summary>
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
