/*
 * Serializable record of one daily quest: its progress toward a target, plus open and claimed
 * flags.
 */
using System;
using UnityEngine;

namespace Elite.Data
{
    [Serializable]
    public  class DailyQuestImp
    {
        public string name;
        public string description;
        public int process;
        public int target;
        public bool isOpen;
        public bool isClaim;

        public DailyQuestImp()
        {

        }

        /// <summary>
        /// Copies each argument unchanged. process is not clamped to target, and the two flags are
        /// stored independently.
        /// </summary>
        public DailyQuestImp(string name, string description, int process,int target, bool isOpen, bool isClaim)
        {
            this.name = name;
            this.description = description;
            this.process = process;
            this.target = target;
            this.isOpen = isOpen;
            this.isClaim = isClaim;
        }

   
    }
}
