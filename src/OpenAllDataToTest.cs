/*
 * Test helpers that mark levels 1 to 11 complete with 3 as the second argument in the mode given
 * by the third (0, 1 or 2), or add 100000 to every achievement type.
 */
using UnityEngine;
using Elite.Data;

public class OpenAllDataToTest : MonoBehaviour
{
    public void OpenModeNormal()
    {
        for (int i = 1; i < 12; i++)
        {
            LevelsMap.CompleteLevel(i, 3, 0);
        }
    }

    public void OpenModeHard()
    {
        for (int i = 1; i < 12; i++)
        {
            LevelsMap.CompleteLevel(i, 3, 1 );
        }
    }

    public void OpenModeCrazy()
    {
        for (int i = 1; i < 12; i++)
        {
            LevelsMap.CompleteLevel(i, 3, 2);
        }
    }

    public void CompleteAllAchiement()
    {
        int lenght = System.Enum.GetNames(typeof(AchievementType)).Length;
        for (int i = 0; i < lenght; i++)
        {
            // Casting 0 to count-1 reaches every AchievementType only if its values run
            // contiguously from 0.
            PersistentSingleton<AchievementHandler>.Instance.PlusAchievement((AchievementType)i, 100000);
        }
    }

}
