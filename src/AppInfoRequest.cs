/*
 * Serializable request model for one app and its missions. The missions list starts empty rather
 * than null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AppInfoRequest
{
    public string package;
    public string name;
    public string avatarUrl;
    public bool invisibled;
    public List<MissionInfoRequest> missions = new List<MissionInfoRequest>();
}
