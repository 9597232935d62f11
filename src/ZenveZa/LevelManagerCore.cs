using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenveZa
{
    /// <summary>
    /// The level of a scene: its waves, the game state, and the counts of enemies spawned and killed.
    /// </summary>
    public abstract class LevelManagerCore : MonoBehaviour
    {
        public static LevelManagerCore Instance;

        public static Dictionary<string, int> enemySpawned = new Dictionary<string, int>();
        public static Dictionary<string, int> enemyKilled = new Dictionary<string, int>();
        public static float lastTimeEnemyDie;
        public static int Score { get; set; }

        protected IWaveManager[] mWM;

        public GameStateType GameState { get; private set; }

        /// <summary>
        /// Its first handler records each state into GameState.
        /// </summary>
        public Action<GameStateType> OnGameStateChange;

        protected virtual void Awake()
        {
            Instance = this;
            mWM = new IWaveManager[0];
            enemySpawned.Clear();
            enemyKilled.Clear();
            lastTimeEnemyDie = 0f;
            Score = 0;
            OnGameStateChange = state => GameState = state;
        }

        /// <summary>
        /// The waves are the WaveManagers among the manager's children, in child order.
        /// </summary>
        protected virtual void Start()
        {
            var waves = new List<IWaveManager>();
            foreach (Transform child in transform)
            {
                WaveManager wave = child.GetComponent<WaveManager>();
                if (wave != null)
                {
                    waves.Add(wave);
                }
            }
            mWM = waves.ToArray();
            GameState = GameStateType.Playing;
            NextWave();
        }

        public abstract void NextWave();

        public abstract void EndLevel();

        public abstract IWaveManager GetCurrentWave();
    }
}
