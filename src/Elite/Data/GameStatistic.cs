/*
 * Holds game-wide settings for unlock levels and gem costs, two of which come from Unity Remote
 * Settings. Start reads them once and then re-reads them on every Updated event until OnDestroy
 * unsubscribes.
 */
using UnityEngine;

namespace Elite.Data
{
    public class GameStatistic : PersistentSingleton<GameStatistic>
    {
        public bool isChoosingLockingAirCraft = false;
        public bool isRemoteBuyPlaneTry = false;
        public int GemThemMang = 20;
        public int LvToUnlockInfinity = 4;
        public int LvToUnlockIntercept = 7;
        public int GemPayToPlayInfinity = 20;
        public int GemPayToPlayIntercept = 20;

        private void HandleRemoteUpdate()
        {
            // The second argument is the value used when the remote key is absent.
            GemThemMang = RemoteSettings.GetInt("GemThemMang", 20);
            isRemoteBuyPlaneTry = RemoteSettings.GetBool("OpenBuyPlaneTry", true);
        }
        private void Start()
        {
            HandleRemoteUpdate();
            RemoteSettings.Updated += HandleRemoteUpdate;
        }
        private void OnDestroy()
		{
            // Without this, the static event would keep calling a destroyed object.
            RemoteSettings.Updated -= HandleRemoteUpdate;
        }
    }
}
