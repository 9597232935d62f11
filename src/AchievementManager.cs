using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Achievements tab: its bars and the icons they show.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    public static AchievementManager instance;

    public Sprite iconAComplete, iconAUnComplete, iconGem, iconStar;
    public List<AchievementBar> bars = new List<AchievementBar>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = GetComponent<AchievementManager>();
        }
    }

    /// <summary>
    /// Draws every bar, then moves the claimable ones up.
    /// </summary>
    private void OnEnable()
    {
        foreach (AchievementBar bar in bars)
        {
            bar.SetupFirstTime();
        }
        foreach (AchievementBar bar in bars)
        {
            if (bar.onTop)
            {
                bar.transform.SetAsFirstSibling();
            }
        }
    }
}
