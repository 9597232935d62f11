/*
 * Moves the player's currencies, flags and scores between the game and a serializable snapshot.
 * GetCurPlayer reads from the GameUnit and DogTagHandler singletons when they are initialized,
 * otherwise from AntiCheat storage, and adds values from ClientDataCache and OnlineCache. Recovery
 * writes a snapshot back along the same two routes, so it works both before and after the
 * singletons exist.
 */
using Elite.Data;
using System;
using UnityEngine;

namespace Squadron1943.Network
{
    [Serializable]
    public class Player
    {
        public int gold;
        public int gem;
        public int module;
        public int totalMedal;
        public int numberNormalBox;
        public int numberEpicBox;
        public int numberTicket;
        public int dogtag;
        public bool recievedFreeGem;
        public bool recievedFreeModule;
        public bool isRemovedAds;
        public int endlessScore;
        public int interceptScore;
        public int score;
        public int numberMedalWithoutReward;
        public bool offline;

        public Player()
        {
        }
        public static Player GetCurPlayer()
        {

            Player player = new Player();
            player.numberMedalWithoutReward =  ClientDataCache.TotalStarRemaining;
            if(PersistentSingleton<GameUnit>.Initialized)
            {
                player.gold = PersistentSingleton<GameUnit>.Instance.StarNumber;
                player.gem = PersistentSingleton<GameUnit>.Instance.GemNumber;
                player.module = PersistentSingleton<GameUnit>.Instance.ModuleNumber;
                player.totalMedal = PersistentSingleton<GameUnit>.Instance.MedalNumber;
                player.numberNormalBox = PersistentSingleton<GameUnit>.Instance.NormalBoxTicketNumber;
                player.numberEpicBox = PersistentSingleton<GameUnit>.Instance.EpicBoxTicketNumber;
                player.numberTicket = PersistentSingleton<GameUnit>.Instance.SpinTicketNumber;
            }
            else
            {
                // Fallback keys and defaults when no GameUnit instance exists. Gold comes from the
                // Star key with a default of 1000; the rest default to 0.
                player.gold = AntiCheat.GetInt("Star", 1000);
                player.module = AntiCheat.GetInt("Module", 0);
                player.totalMedal = AntiCheat.GetInt("Medal", 0);
                player.gem = AntiCheat.GetInt("Gem", 0);
                player.numberTicket = AntiCheat.GetInt("SpinTicket", 0);
                player.numberNormalBox = AntiCheat.GetInt("NormalBoxTicket", 0);
                player.numberEpicBox = AntiCheat.GetInt("EpicBoxTicket", 0);
            }

            if(!PersistentSingleton<DogTagHandler>.Initialized)
            {
                // Same fallback pattern for dog tags, with a default of 150 under KeyDogTag, the
                // key Recovery also writes.
                player.dogtag = AntiCheat.GetInt("KeyDogTag", 150);
            }
            else
            {
                player.dogtag = PersistentSingleton<DogTagHandler>.Instance.NumberOfDogTag;
            }

            // Caps the medal count at 450; for example, 500 stored medals are reported as 450, and
            // Recovery then writes back the capped value.
            if(player.totalMedal > 450)
            {
                player.totalMedal = 450;
            }

            // Only a stored 1 counts as true; any other number gives false.
            player.recievedFreeGem = ClientDataCache.First_Time_Free_Gems == 1;
            player.recievedFreeModule = ClientDataCache.Menu_AdvancedUpgrade_First_Time == 1;
            player.isRemovedAds = ClientDataCache.CheckRemoveIronAds == 1;

            player.endlessScore = OnlineCache.EndlessScore;
            player.interceptScore = OnlineCache.InterceptScore;
            player.score = OnlineCache.ScoreLocal;
            return player;
        }

        public static void Recovery(Player player)
        {
            // Sets this PlayerPrefs flag to 1 before anything else on every recovery.
            PlayerPrefs.SetInt("Key_Demo", 1);
            if (!PersistentSingleton<GameUnit>.Initialized)
            {
                GameUnit.SetGold(player.gold);
                GameUnit.SetGem(player.gem);
                GameUnit.SetModule(player.module);
                GameUnit.SetMedal(player.totalMedal);
                GameUnit.SetTicket(player.numberTicket);
                GameUnit.SetNormalBox(player.numberNormalBox);
                GameUnit.SetEpicBox(player.numberEpicBox);
            }
            else
            {
                PersistentSingleton<GameUnit>.Instance.SetGoldAfter(player.gold);
                PersistentSingleton<GameUnit>.Instance.SetGemAfter(player.gem);
                PersistentSingleton<GameUnit>.Instance.SetModuleAfter(player.module);
                PersistentSingleton<GameUnit>.Instance.SetMedalAfter(player.totalMedal);
                PersistentSingleton<GameUnit>.Instance.SetTicketAfter(player.numberTicket);
                PersistentSingleton<GameUnit>.Instance.SetNormalBoxAfter(player.numberNormalBox);
                PersistentSingleton<GameUnit>.Instance.SetEpicBoxAfter(player.numberEpicBox);
            }

            if(!PersistentSingleton<DogTagHandler>.Initialized)
            {
                AntiCheat.SetInt("KeyDogTag", player.dogtag);
            }
            else
            {
                PersistentSingleton<DogTagHandler>.Instance.SetDogTag(player.dogtag);
            }

            
            // Both first-time flags are set to 1 whatever the snapshot's recievedFreeGem and
            // recievedFreeModule say.
            ClientDataCache.First_Time_Free_Gems = 1;
            ClientDataCache.Menu_AdvancedUpgrade_First_Time = 1;
            // The remove-ads flag is written to both CheckRemoveIronAds and CheckRemoveAds, while
            // GetCurPlayer reads only the first.
            ClientDataCache.CheckRemoveIronAds = player.isRemovedAds ? 1 : 0;
            ClientDataCache.CheckRemoveAds = player.isRemovedAds ? 1 : 0;

            // OnlineCache setters store only changed values, so an equal score causes no write.
            OnlineCache.EndlessScore = player.endlessScore;
            OnlineCache.InterceptScore = player.interceptScore;
            OnlineCache.ScoreLocal = player.score;

            ClientDataCache.TotalStarRemaining = player.numberMedalWithoutReward;
        }
    }
}
