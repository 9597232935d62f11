using System;
using System.Collections;
using UnityEngine;

namespace ZenveZa
{
    /// <summary>
    /// One turn of a wave: the designs schedule their spawns in BeginTurn, and the turn ends when
    /// every enemy of it has died or left.
    /// </summary>
    public class TurnManager : BaseTurnManager
    {
        public int totalEnemy;
        public float timeToNextEnemy = 1f;
        public Action<BaseEnemy> OnInitEnemy;

        private int _enemyRemain;
        private bool _running;
        private int _spawned;

        public int enemyRemain
        {
            get { return _enemyRemain; }
            set
            {
                _enemyRemain = value;
                if (_running && _enemyRemain <= 0)
                {
                    _running = false;
                    WaveManager wave = transform.parent != null ? transform.parent.GetComponent<WaveManager>() : null;
                    if (wave != null)
                    {
                        wave.OnTurnEnded();
                    }
                }
            }
        }

        /// <summary>
        /// Begins the turn once its own Start (which counts totalEnemy) has run.
        /// </summary>
        public void Begin()
        {
            StartCoroutine(BeginAfterStart());
        }

        private IEnumerator BeginAfterStart()
        {
            yield return null;
            BeginTurn();
        }

        protected virtual void BeginTurn()
        {
            _spawned = 0;
            _running = true;
            enemyRemain = totalEnemy;
        }

        public void InitEnemy(BaseEnemy enemy, MiniTurn miniTurn)
        {
            enemy.index = _spawned++;
            enemy.properties = miniTurn.properties;
            enemy.Restart();
            enemy.SetPathAndAction(path, miniTurn.pointAndAction);
            OnInitEnemy?.Invoke(enemy);
        }
    }
}
