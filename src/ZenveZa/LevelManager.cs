/*
 * Drives a level through an ordered array of waves and declares victory once the last wave is used
 * up and no enemies remain. NextWave advances the index and starts each wave in turn. Past the
 * end, it polls the static aliveEnemy list every frame until the list empties, then calls
 * EndLevel. Static helpers count spawns and kills per enemy id and add to the score.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UniRx;
using System;
using Sirenix.OdinInspector;

namespace ZenveZa
{
    public class LevelManager : LevelManagerCore
    {
        public Action<int> OnStartWave;

        [DisplayAsString] public int currentWave = -1;
        IDisposable countEnemy;
        /// <summary>
        /// Shared by every instance and kept across scene loads; Awake empties it, and NextWave's
        /// final check treats an empty list as all enemies gone.
        /// </summary>
        public static List<BaseEnemy> aliveEnemy = new List<BaseEnemy>();

        protected override void Awake()
        {
            base.Awake();
            aliveEnemy.Clear();
        }

        protected override void Start()
        {
            // Reset before base.Start runs, so the first NextWave moves the index to 0.
            currentWave = -1;
            base.Start();
        }

        protected virtual void Update()
        {
        }

        /// <summary>
        /// Thêm wave vào list
        /// </summary>
        public void AddWave(WaveManager wave)
        {
            // Reparents the added wave under this manager's transform.
            wave.gameObject.transform.parent = this.transform;
            // Grows the array by one and appends: with 3 waves, a new 4-slot array gets copies of
            // slots 0 to 2, and the new wave goes in slot 3.
            var oldWaves = mWM;
            mWM = new IWaveManager[oldWaves.Length + 1];
            for (int i = 0; i < oldWaves.Length; i++)
            {
                mWM[i] = oldWaves[i];
            }

            mWM[oldWaves.Length] = wave;
        }

        public WaveManager GetWave(int index)
        {
            // The cast throws InvalidCastException if the slot holds an IWaveManager that is not a
            // WaveManager.
            return (WaveManager)mWM[index];
        }

        public override void NextWave()
        {
            // With 3 waves, successive calls move currentWave from -1 to 0, 1 and 2; the fourth
            // call takes the else branch.
            if (currentWave + 1 < mWM.Length)
            {
                currentWave++;
                // Fires with the index of the wave that starts, 0 on the first call.
                OnStartWave?.Invoke(currentWave);
                mWM[currentWave].StartWave();
            }
            else
            {
                // Checks the alive list once per frame. On the first frame the list is empty, the
                // subscription disposes itself and ends the level; AddTo stops it if this manager
                // is destroyed first.
                countEnemy = Observable.EveryUpdate().Subscribe(x =>
                {
                    if (aliveEnemy.Count == 0)
                    {
                        countEnemy.Dispose();
                        EndLevel();
                    }
                }).AddTo(this);
            }
        }

        public override void EndLevel()
        {
            // Victory is raised only while playing and when a listener is attached; otherwise the
            // call does nothing.
            if (GameState == GameStateType.Playing && OnGameStateChange != null)
            {
                OnGameStateChange(GameStateType.Victory);
            }
        }

        public static void OnEnemySpawned(string id)
        {
            // The first spawn of an id adds it with a count of 1; later spawns increment that
            // count.
            if (enemySpawned.ContainsKey(id))
                enemySpawned[id]++;
            else
            {
                enemySpawned.Add(id, 1);
            }
        }

        public static void OnEnemyDie(string id, int enemyScore)
        {
            if (enemyKilled.ContainsKey(id))
                enemyKilled[id]++;
            else
            {
                enemyKilled.Add(id, 1);
            }
            // Records when the latest kill happened, in scaled game time.
            lastTimeEnemyDie = Time.time;

            Score += enemyScore;
        }

        public override IWaveManager GetCurrentWave()
        {
            // Falls back to the first wave before any wave has started (currentWave -1) or when
            // the index is past the end; with an empty array that fallback throws.
            return (currentWave >= 0 && currentWave < mWM.Length) ? mWM[currentWave] : mWM[0];
        }
    }
}
