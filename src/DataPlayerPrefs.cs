/*
 * Public static string key names, shared program-wide; each field can be reassigned at runtime.
 */
using UnityEngine;

public class DataPlayerPrefs
{
    public static string ID_PLAYER = "IDPLAYER";
    public static string KEY_TOP = "KeyTop";
    public static string KEY_LEVELCUR = "LevelCur";
    public static string KEY_CHOOSE = "KEY_CHOOSE";
    public static string KEY_SESSIONPLAY = "KEY_SESSIONPLAY";
}
