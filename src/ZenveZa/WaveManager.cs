using UnityEngine;

namespace ZenveZa
{
    /// <summary>
    /// One wave: its child turns begin together, and once every turn has ended the level moves on.
    /// </summary>
    public class WaveManager : MonoBehaviour, IWaveManager
    {
        public TurnManager[] mTM;

        public int TurnRemain { get; set; }

        protected virtual void Awake()
        {
            var turns = new System.Collections.Generic.List<TurnManager>();
            foreach (Transform child in transform)
            {
                TurnManager turn = child.GetComponent<TurnManager>();
                if (turn != null)
                {
                    turns.Add(turn);
                }
            }
            mTM = turns.ToArray();
            TurnRemain = mTM.Length;
        }

        /// <summary>
        /// Begins the turns whose component is enabled.
        /// </summary>
        public virtual void StartWave()
        {
            foreach (TurnManager turn in mTM)
            {
                if (turn.enabled)
                {
                    turn.Begin();
                }
            }
        }

        public void OnTurnEnded()
        {
            TurnRemain--;
            if (TurnRemain <= 0)
            {
                LevelManagerCore.Instance.NextWave();
            }
        }
    }
}
