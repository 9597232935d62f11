/*
 * Pushes this scene object's inspector settings into the static ShowPopUpChoose and revive fields
 * during Awake.
 */
using UnityEngine;

public class LevelLoadedConfig : MonoBehaviour
{
    [Range(1, 50)]
    public int level = 1;
    [Range(0, 2)]
    public int modePlay;
    public bool isFightEndless;
    public bool isFightBoss;
    public bool canReviveNow;
    public static bool CanReviveThroughAds = false;

    private void Awake()
    {
        ShowPopUpChoose.modePlay = modePlay;
        ShowPopUpChoose.openLevel = level;
        CanReviveThroughAds = canReviveNow;
        // Boss or endless fights override the copied level with 0.
        if (isFightBoss || isFightEndless) ShowPopUpChoose.openLevel = 0;
    }
}
