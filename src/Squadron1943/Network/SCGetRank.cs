/*
 * Handles the "get_rank" server message: OnData logs rank and passes it to any subscriber of the
 * static OnRanking.
 */
using System;
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
    public class SCGetRank : LanleFen.SCMessage
    {
        public int rank;
        public static Action<int> OnRanking;

        public override string GetEvent()
        {
            return "get_rank";
        }

        public override void OnData()
        {
            Debug.Log("Return rank: " + rank);
            // With no subscriber the rank is only logged.
            if (OnRanking == null) return;
            OnRanking(rank);
        }
    }
}
