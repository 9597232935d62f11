/*
 * Moves a boss's local position with DOTween and tracks its child parts. Each public Movement call
 * first stops the current coroutine and tween through ForceQuitTweenPingPong, so only one pattern
 * drives the transform at a time. A pattern is either a single tween or a coroutine that keeps
 * replacing tweenMovement with the next leg. The patterns are a one-shot move on one axis, a
 * ping-pong between a value and its negation, random points in a square around the parent's
 * origin, and random child points of a collection. Awake gives the children a back-reference, and
 * BossDead reports quest and achievement progress and kills the enemy.
 */
using DG.Tweening;
using DalraRo;
using DalraRo.ObjectPooling;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;
using War;
using Elite.Data;
using ZenveZa;

namespace NewBoss
{
    public class BossController : MonoBehaviour
    {
        public BaseEnemy baseEnemy;
        private BossController bossController;

        [ToggleGroup("isBasicMovement", "Basic Movement (with Ping Pong Movement)")]
        public bool isBasicMovement;

        [InfoBox("Chỉ số di chuyển cơ bản. Nếu không có gì bổ sung thì toàn bộ sử dụng chỉ số này. Hàm: MovementX(dir), MovementY(dir), MovementPingPongX(dir), MovementPingPongY(dir). dir: Điểm di chuyển đến. ", InfoMessageType.Warning)]
        [ToggleGroup("isBasicMovement")]
        public float speedMovement;
        [ToggleGroup("isBasicMovement")]

        public Ease easeMovement = Ease.Linear;

        /// <summary>
        /// Holds whichever tween is moving the boss now. Every pattern overwrites it, and
        /// ForceQuitTweenPingPong kills it.
        /// </summary>
        Tween tweenMovement;

        /// <summary>
        /// Handle of the running movement coroutine, shared by all looping patterns so that
        /// starting a new one can stop the old one.
        /// </summary>
        Coroutine pingPongCoroutine;
        /// <summary>
        /// Never reset, so a new ping-pong run carries on from the last sign. Each leg flips the
        /// sign before moving, so starting from false the first leg goes to +value.
        /// </summary>
        bool signPingPong = false;

        /// <summary>
        /// Both random patterns rebuild delayBeforeAttack when they start and use it as the pause
        /// after each arrival.
        /// </summary>
        WaitForSeconds delayBeforeMoving, delayBeforeAttack, delayAfterAttack;

        [ToggleGroup("isDelayNextMoveRdInBound", "Move Random In Bound")]
        public bool isDelayNextMoveRdInBound;
        [InfoBox("Di chuyển ngẫu nhiên tại các điểm trong một vùng giới hạn. Hàm: MovementRandomInBound(rect). rect: vùng giới hạn, hình vuông")]
        [ToggleGroup("isDelayNextMoveRdInBound")]
        public bool useTime;

        [ToggleGroup("isDelayNextMoveRdInBound")]
        [MinMaxSlider(0, 10, true)]
        [LabelText("Delay Next Pos")]
        public Vector2 delayNextPosRandomBound;

        /// <summary>
        /// The X flag wins: if both axis flags are set, only x moves.
        /// </summary>
        [ToggleGroup("isDelayNextMoveRdInBound")]
        public bool isMoveRandomXAxisInBound;
        [ToggleGroup("isDelayNextMoveRdInBound")]
        public bool isMoveRandomYAxisInBound;

        /// <summary>
        /// Scratch target shared by both random patterns. The in-bound pattern writes only x and y,
        /// so z keeps its last value, which is 0 or a value copied by the collect pattern.
        /// </summary>
        Vector3 newPositionRandomInBound = Vector3.zero;

        [ToggleGroup("isMoveWithCollect", "Move Random With Collect")]
        public bool isMoveWithCollect;
        [InfoBox("Di chuyển ngẫu nhiên tại các điểm trong bộ sưu tập. Hàm: MovementRandomWithCollect(index). Index: -1 là ngẫu nhiên, còn lại theo index")]
        [ToggleGroup("isMoveWithCollect")]
        [MinMaxSlider(0, 10, true)]
        [LabelText("Delay Next Pos")]
        public Vector2 delayNextPosInCollect;

        /// <summary>
        /// Each entry is a parent Transform whose direct children's local positions are the
        /// candidate targets.
        /// </summary>
        [ToggleGroup("isMoveWithCollect")]
        public Transform[] collectPointRandom;

        /// <summary>
        /// Rebuilt from the chosen collection each time a collect run starts.
        /// </summary>
        Transform[] allPoint;
        int lengtAllPoint;

        [ToggleGroup("isExtendAttrBoss", "Extends")]
        public bool isExtendAttrBoss;
        [InfoBox("Bổ sung thêm")]
        [ToggleGroup("isExtendAttrBoss")]
        public List<BossChildController> childs;

        [LabelText("Triggers Active")]
        public int CountBossChildActive = 2;

        private void Awake()
        {
            bossController = GetComponent<BossController>();

            // Gives every child a back-reference so it can call into this controller.
            foreach (BossChildController child in childs)
            {
                child.bossController = bossController;
            }
        }

        public void SetupBossAttribute()
        {
            // Recentres the boss on its parent's origin and zeroes the activation count.
            transform.localPosition = Vector3.zero;
            CountBossChildActive = 0;
        }

        /// <summary>
        /// Shows every child GameObject at once; AllBossChildNotReady hides them all the same way.
        /// </summary>
        public void AllBossChildReady()
        {
            foreach (BossChildController child in childs)
            {
                child.gameObject.SetActive(true);
            }
        }

        public void AllBossChildNotReady()
        {
            foreach (BossChildController child in childs)
            {
                child.gameObject.SetActive(false);
            }
        }

        public void BossDead()
        {
            War.Logger.Log("ALL Boss Child Dead");
            // Adds one to the daily boss quest and the boss achievement before the enemy dies.
            DailyQuestHandler.Instance.PlusQuest(1, DailyQuestType.DestroyBosses);
            AchievementHandler.Instance.PlusAchievement(AchievementType.DestroyBosses);
            baseEnemy.Die(EnemyKilledBy.DeadZone);
        }

        public void AddBossChildActive()
        {
            CountBossChildActive += 1;
        }

        #region Basic Move

        public UnityEvent eventReadyFighter;

        [Button(ButtonSizes.Medium)]
        public void ReadyFighter()
        {
            eventReadyFighter.Invoke();
        }

        public void MovementX(float positionX)
        {
            ForceQuitTweenPingPong();
            // SetSpeedBased(true) makes speedMovement units per second, so a 6-unit move at speed
            // 3 takes 2 seconds. The tween is stored so later calls can kill it.
            tweenMovement = transform.DOLocalMoveX(positionX, speedMovement).SetSpeedBased(true).SetEase(easeMovement);
        }

        public void MovementY(float positionY)
        {
            ForceQuitTweenPingPong();
            tweenMovement = transform.DOLocalMoveY(positionY, speedMovement).SetSpeedBased(true).SetEase(easeMovement);
        }

        public void MovementRandomInBound(float rectBound)
        {
            ForceQuitTweenPingPong();
            // Stored in pingPongCoroutine so ForceQuitTweenPingPong can stop this pattern as well.
            pingPongCoroutine = StartCoroutine(TimerMovementRandomInBound(rectBound));
        }

        public void MovementRandomWithCollect(int indexCollect)
        {
            ForceQuitTweenPingPong();
            pingPongCoroutine = StartCoroutine(TimerMovementRandomWithCollect(indexCollect));
        }

        public void MovementPingPongX(float positionX)
        {
            ForceQuitTweenPingPong();
            pingPongCoroutine = StartCoroutine(TimeMovementPingPongX(positionX));
        }

        public void MovementPingPongY(float positionY)
        {
            ForceQuitTweenPingPong();
            pingPongCoroutine = StartCoroutine(TimeMovementPingPongY(positionY));
        }

        /// <summary>
        /// Called first by every Movement method. Killing the tween leaves the boss wherever it was
        /// mid-move.
        /// </summary>
        public void ForceQuitTweenPingPong()
        {
            if (pingPongCoroutine != null)
            {
                StopCoroutine(pingPongCoroutine);
            }

            if (tweenMovement != null)
            {
                tweenMovement.Kill();
            }
        }

        IEnumerator TimeMovementPingPongX(float positionX)
        {
            while (true)
            {
                tweenMovement.ForceInit();
                // Flips before moving, so with signPingPong false and positionX 4 the legs go to
                // 4, -4, 4, and so on. Each leg finishes its full travel before turning.
                signPingPong = !signPingPong;
                tweenMovement = transform.DOLocalMoveX(GetPositionWithSignPingPong(signPingPong, positionX), speedMovement).SetSpeedBased(true).SetEase(easeMovement);
                yield return tweenMovement.WaitForCompletion();
            }
        }

        IEnumerator TimeMovementPingPongY(float positionY)
        {
            while (true)
            {
                tweenMovement.ForceInit();
                signPingPong = !signPingPong;
                // Same alternation on Y, sharing signPingPong, so switching axes continues the
                // sign sequence.
                tweenMovement = transform.DOLocalMoveY(GetPositionWithSignPingPong(signPingPong, positionY), speedMovement).SetSpeedBased(true).SetEase(easeMovement);
                yield return tweenMovement.WaitForCompletion();
            }
        }

        /// <summary>
        /// Returns value when sign is true and -value otherwise, so the ping-pong swings evenly
        /// around the parent's origin.
        /// </summary>
        float GetPositionWithSignPingPong(bool sign, float value)
        {
            if (sign)
            {
                return value;
            }
            else
            {
                return -value;
            }
        }

        public static bool GetTrueOrFalse()
        {
            // Random.Range with ints excludes the max, so the result is 0 or 1 with equal odds; 0
            // maps to false.
            if (Random.Range(0, 2).Equals(0))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        IEnumerator TimerMovementRandomInBound(float valueBound)
        {
            // One delay is drawn per call, so every pause in this run is the same length. For
            // example, a range of (1, 3) might give 2.4 s each time.
            float delay = Random.Range(delayNextPosRandomBound.x, delayNextPosRandomBound.y);
            delayBeforeAttack = new WaitForSeconds(delay);

            while (true)
            {
                // Picks a side first, then a value within that half, so each coordinate lands in
                // [-valueBound, valueBound]. With valueBound 5, x could be -3.2 or 4.1.
                if (GetTrueOrFalse())
                {
                    newPositionRandomInBound.x = Random.Range(-valueBound, 0f);
                }
                else
                {
                    newPositionRandomInBound.x = Random.Range(0f, valueBound);
                }

                // Waits one frame between choosing x and choosing y.
                yield return null;

                if (GetTrueOrFalse())
                {
                    newPositionRandomInBound.y = Random.Range(-valueBound, 0f);
                }
                else
                {
                    newPositionRandomInBound.y = Random.Range(0f, valueBound);
                }

                tweenMovement.ForceInit();

                if (isMoveRandomXAxisInBound)
                {
                    tweenMovement = transform.DOLocalMoveX(newPositionRandomInBound.x, speedMovement).SetSpeedBased(!useTime).SetEase(easeMovement);
                }
                else if (isMoveRandomYAxisInBound)
                {
                    tweenMovement = transform.DOLocalMoveY(newPositionRandomInBound.y, speedMovement).SetSpeedBased(!useTime).SetEase(easeMovement);
                }
                else
                {
                    // Moves x, y and z together to the scratch vector. With useTime off the move
                    // runs at speedMovement units per second; with it on, the move lasts
                    // speedMovement seconds whatever the distance.
                    tweenMovement = transform.DOLocalMove(newPositionRandomInBound, speedMovement).SetSpeedBased(!useTime).SetEase(easeMovement);
                }

                yield return tweenMovement.WaitForCompletion();

                // Pauses after arriving before picking the next point.
                yield return delayBeforeAttack;
            }
        }

        /// <summary>
        /// The running loop reads this flag at its next move, so a change takes effect after the
        /// current leg and pause.
        /// </summary>
        public void ToggleMoveRandomXAxisInBound()
        {
            isMoveRandomXAxisInBound = !isMoveRandomXAxisInBound;
        }

        public void ToggleMoveRandomYAxisInBound()
        {
            isMoveRandomYAxisInBound = !isMoveRandomYAxisInBound;
        }

        IEnumerator TimerMovementRandomWithCollect(int indexCollect)
        {
            float delay = Random.Range(delayNextPosInCollect.x, delayNextPosInCollect.y);
            delayBeforeAttack = new WaitForSeconds(delay);

            // -1 picks one collection at random for the whole run. Any other value indexes
            // collectPointRandom directly.
            if (indexCollect.Equals(-1))
            {
                Transform collect = collectPointRandom[Random.Range(0, collectPointRandom.Length)];
                int lengthChild = collect.childCount;
                allPoint = new Transform[lengthChild];
                for (int i = 0; i < lengthChild; i++)
                {
                    // Collects only direct children; deeper descendants are ignored.
                    allPoint[i] = collect.GetChild(i).transform;
                }
                lengtAllPoint = allPoint.Length;
            }
            else
            {
                Transform collect = collectPointRandom[indexCollect];
                int lengthChild = collect.childCount;
                allPoint = new Transform[lengthChild];
                for (int i = 0; i < lengthChild; i++)
                {
                    allPoint[i] = collect.GetChild(i).transform;
                }
                lengtAllPoint = allPoint.Length;
            }

            while (true)
            {
                // Copies the point's localPosition, relative to its collection, into the boss's
                // localPosition target. The same point can be picked twice in a row.
                newPositionRandomInBound = allPoint[Random.Range(0, lengtAllPoint)].localPosition;

                tweenMovement.ForceInit();

                if (isMoveRandomXAxisInBound)
                {
                    tweenMovement = transform.DOLocalMoveX(newPositionRandomInBound.x, speedMovement).SetSpeedBased(!useTime).SetEase(easeMovement);
                }
                else if (isMoveRandomYAxisInBound)
                {
                    tweenMovement = transform.DOLocalMoveY(newPositionRandomInBound.y, speedMovement).SetSpeedBased(!useTime).SetEase(easeMovement);
                }
                else
                {
                    tweenMovement = transform.DOLocalMove(newPositionRandomInBound, speedMovement).SetSpeedBased(!useTime).SetEase(easeMovement);
                }

                yield return tweenMovement.WaitForCompletion();

                yield return delayBeforeAttack;
            }
        }

        #endregion
    }
}
