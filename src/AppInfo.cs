/*
 * Holds one app's icon, display name, package name, visibility flag and its own mission list. This
 * list starts empty rather than null.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppInfo
{
    public Sprite icon;
    public string name;

    public string packageName;

    public bool isInvisible = false;
    public List<MissionInfo> missions = new List<MissionInfo>();
    
    public AppInfo(){}
    public AppInfo(Sprite icon, string name, List<MissionInfo> missionList, string pckName, bool invisible)
    {
        this.icon = icon;
        this.name = name;
        // Copies the caller's list, so later edits to either list don't affect the other. A null
        // missionList throws here.
        this.missions = new List<MissionInfo>(missionList);
        this.packageName = pckName;
        this.isInvisible = invisible;
    }
}
