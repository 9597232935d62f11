/*
 * Captures and restores level progress: the highest level reached in each of three modes, plus
 * star counts for levels 1 to 50. Each level's counts are packed into one underscore-separated
 * string. GetLvConfig writes the format that Recovery parses.
 */
using System;
using System.Collections.Generic;

namespace Squadron1943.Network
{
    [Serializable]
    public class PlayerLevelProgress
    {
        public int highestNormal;
        public int highestHard;
        public int highestCrazy;
        public List<string> levelProgress;

        public PlayerLevelProgress()
        {
        }
        public static PlayerLevelProgress GetLevelProgress()
        {
            PlayerLevelProgress lp = new PlayerLevelProgress();

            lp.highestNormal = ClientDataCache.LevelHighestNormalMode;
            lp.highestHard = ClientDataCache.LevelHighestHardMode;
            lp.highestCrazy = ClientDataCache.LevelHighestCrazyMode;

            lp.levelProgress = new List<string>();
            int numberLevel = 50;
            for (int i = 1; i <= numberLevel; i++)
            {
                lp.levelProgress.Add(GetLvConfig(i));
            }
            return lp;
        }

        public static string GetLvConfig(int level)
        {
            // Mode indexes 0, 1 and 2 give the nor, har and craz parts, so level 7 with 3, 2 and 0
            // stars yields "7_3_2_0".
            string nor = ClientDataCache.GetLevelStarCountXY(level, 0).ToString();
            string har = ClientDataCache.GetLevelStarCountXY(level, 1).ToString();
            string craz = ClientDataCache.GetLevelStarCountXY(level, 2).ToString();

            return (level.ToString() + '_' + nor + '_' + har + '_' + craz);
        }

        public static void Recovery(PlayerLevelProgress plp)
        {
            ClientDataCache.LevelHighestNormalMode = plp.highestNormal;
            ClientDataCache.LevelHighestHardMode = plp.highestHard;
            ClientDataCache.LevelHighestCrazyMode = plp.highestCrazy;

            // Every list entry is applied, so entries beyond the 50 that GetLevelProgress writes
            // are restored too.
            for (int i = 0; i < (plp.levelProgress.Count); i++)
            {
                // Each entry must split into at least four parts; parts after the fourth are
                // ignored.
                string[] split = plp.levelProgress[i].Split('_');
                int level;
                // An unreadable level number falls back to the entry's position plus one, and
                // unreadable star counts fall back to 0.
                if (!int.TryParse(split[0], out level)) level = (i + 1);

                int nStar;
                if (!int.TryParse(split[1], out nStar)) nStar = 0;
                ClientDataCache.SetLevelStarCountXY(level, 0, nStar);

                int hStar;
                if (!int.TryParse(split[2], out hStar)) hStar = 0;
                ClientDataCache.SetLevelStarCountXY(level, 1, hStar);

                int cStar;
                if (!int.TryParse(split[3], out cStar)) cStar = 0;
                ClientDataCache.SetLevelStarCountXY(level, 2, cStar);
            }
        }
    }
}
