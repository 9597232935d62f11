/*
 * Drives a pooled enemy that follows a spline path, tracks its hit points and runs named actions
 * at chosen moments. Restart resets HP, registers the enemy with LevelManager and clears the
 * death, removal and waypoint listeners. SetPathAndAction then spawns a pooled copy of the path
 * and binds actions to waypoint, death, removal or timer triggers. OnTakeDamage lowers HP and
 * calls Die, which reports the kill, despawns the path copy and returns the enemy to its pool.
 * Listeners added before Restart are lost, so the order is Restart first, then path and actions.
 */
using System.Collections;
using System.Collections.Generic;
using SWS;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;
using Const = ZenveZa.Const;
using Sirenix.OdinInspector;

namespace ZenveZa
{
    [RequireComponent(typeof(splineMove))]
    public abstract class BaseEnemy : MonoBehaviour
    {
        public string ID;
        [Tooltip("Điểm số của enemy")]
        public int score;
        public int maxHP;
        [DisplayAsString]
        public int currentHP;
        [DisplayAsString]
        public int baseHP;
        [DisplayAsString]
        public int index;
        public GameObject dieExplosion;
        [HideInInspector]
        public UnityEvent deadEvent = new UnityEvent();
        [HideInInspector]
        public UnityEvent forceRemoveEvent = new UnityEvent();
        [HideInInspector]
        public bool isRemoved;
        private splineMove _splineMove;
        [HideInInspector]
        public float[] properties;

        /// <summary>
        /// Named UnityEvents looked up by displayName; SetAction binds these to triggers.
        /// </summary>
        public List<EnemyAction> m_Action = new List<EnemyAction>();
        /// <summary>
        /// Pooled copy of the path this enemy follows; Die despawns it.
        /// </summary>
        protected Transform newPathTransform;


        /// <summary>
        /// Gives the displayName of each action, in m_Action order.
        /// </summary>
        public string[] GetListActionName()
        {
            var listResult = new string[m_Action.Count];
            for (var i = 0; i < m_Action.Count; i++)
            {
                listResult[i] = m_Action[i].displayName;
            }

            return listResult;
        }

        /// <summary>
        /// Returns the first action whose displayName matches, or null, which SetAction logs as an
        /// error and skips.
        /// </summary>
        public UnityEvent GetActionByName(string name)
        {
            foreach (EnemyAction action in m_Action)
            {
                if (action.displayName == name)
                {
                    return action.action;
                }
            }

            return null;
        }

        /// <summary>
        /// A null path keeps whatever path splineMove already holds, and the actions are still
        /// bound; waypoint-based actions then read that path's waypoint count.
        /// </summary>
        public virtual void SetPathAndAction(PathManager path, PointAndAction[] pointAndAction, int framePauseAfterSetPath = 0)
        {
            if (path != null)
            {
                SetPath(path, framePauseAfterSetPath);
            }

            foreach (PointAndAction pointAndActions in pointAndAction)
            {
                SetAction(pointAndActions.type, pointAndActions.x, pointAndActions.actionName, pointAndActions.y);
            }
        }

        public virtual void SetAction(string type, int x, string actionName, float y = 0f)
        {
            var action = GetActionByName(actionName);
            if (action == null)
            {
                War.Logger.LogError("Không thấy action với tên: " + actionName);
                return;
            }

            // A negative x or y rejects the whole binding, whatever the type.
            if (x < 0 || y < 0f)
            {
                Debug.LogError("X or Y is invalid");
                return;
            }

            // Index of the last waypoint; the first branch clamps x into 0..maxIndex, so x = 12 on
            // a path of 8 waypoints becomes 7.
            var maxIndex = M_SplineMove.pathContainer.GetWaypointCount() - 1;
            if (type == PointAndAction.listType[0])
            {
                if (x < 0) x = 0;
                if (x > maxIndex) x = maxIndex;
                M_SplineMove.events[x].AddListener(delegate { action.Invoke(); });
            }
            else if (type == PointAndAction.listType[1])
            {
                // Runs the action at once instead of binding it to a trigger.
                action.Invoke();
            }
            else if (type == PointAndAction.listType[2])
            {
                deadEvent.AddListener(delegate { action.Invoke(); });
            }
            else if (type == PointAndAction.listType[3])
            {
                // Fires at every x-th waypoint. For x = 2 and maxIndex = 7 that is waypoints 2, 4
                // and 6; waypoint 0 is skipped, and x = 0 names no waypoint.
                for (var i = 1; x > 0 && i*x <= maxIndex; i++)
                {
                    M_SplineMove.events[i*x].AddListener(delegate { action.Invoke(); });
                }
            }
            else if (type == PointAndAction.listType[4])
            {
                // Offset from this enemy's index: index 2 and x 1 fire at waypoint 3.
                M_SplineMove.events[index + x].AddListener(delegate { action.Invoke(); });
            }
            else if (type == PointAndAction.listType[5])
            {
                // Counts index back from the last waypoint: maxIndex 7, index 2 and x 0 fire at
                // waypoint 5.
                M_SplineMove.events[maxIndex - index + x].AddListener(delegate { action.Invoke(); });
            }else if (type == PointAndAction.listType[6])
            {
                forceRemoveEvent.AddListener(delegate { action.Invoke(); });
            }else if (type == PointAndAction.listType[7])
            {
                // x is in milliseconds here: x = 1500 waits 1.5 seconds.
                this.Delay(x / 1000f, () => { action.Invoke(); });
            }
            else
            {
                // Any other type fires at waypoint x, then waits y seconds before the action runs.
                M_SplineMove.events[x].AddListener(delegate { this.Delay(y, () => { action.Invoke(); }); });
            }
        }

        public splineMove M_SplineMove
        {
            get
            {
                // Fetched once from the required splineMove component and cached.
                if (_splineMove == null)
                {
                    _splineMove = GetComponent<splineMove>();
                }

                return _splineMove;
            }
            set { _splineMove = value; }
        }


        /// <summary>
        /// Only flags the enemy and runs the removal listeners; it does not despawn or call Die
        /// itself.
        /// </summary>
        public virtual void ForceRemove()
        {
            isRemoved = true;
            forceRemoveEvent.Invoke();
        }

        public virtual void Restart()
        {
            // A maxHP of zero or less falls back to 5 HP.
            if (maxHP > 0)
            {
                currentHP = maxHP;
            }
            else
            {
                Debug.LogError("Máu enemy <= 0, tự gán = 5");
                currentHP = 5;
            }
            isRemoved = false;
            LevelManager.aliveEnemy.Add(this);
            LevelManager.OnEnemySpawned(ID);
            // Drops listeners from the previous life in the pool, so actions must be bound after
            // this call.
            forceRemoveEvent.RemoveAllListeners();
            deadEvent.RemoveAllListeners();
            M_SplineMove.events.Clear();
        }

        public virtual void Die(EnemyKilledBy type = EnemyKilledBy.Player)
        {
            // Acts only while the enemy is spawned in EnemyPool, so a call after it has been
            // despawned does nothing.
            if (PoolManager.Pools["EnemyPool"].IsSpawned(transform))
            {
                transform.parent.GetComponent<TurnManager>().enemyRemain--;
                Fu.SpawnExplosion(dieExplosion, transform.position, Quaternion.identity);
                // Only player kills give score, fire deadEvent, count towards numberEnemy and may
                // drop items; a DeadZone kill just removes the enemy.
                if (type == EnemyKilledBy.Player)
                {
                    LevelManager.OnEnemyDie(ID, score);
                    deadEvent.Invoke();
                    SgkSingleton<UIManager>.Instance.numberEnemy += 1;
                    if(EventInit.IsInitialized)
                    {
                        EventInit.Instance.DropItem(transform.position);
                    }
                }

                if (PoolManager.Pools["PathPool"].IsSpawned(newPathTransform))
                {
                    PoolManager.Pools["PathPool"].Despawn(newPathTransform);
                }

                // Stops spline movement before the enemy goes back to EnemyPool under
                // Const.EnemyPoolTransform.
                M_SplineMove.Stop();
                PoolManager.Pools["EnemyPool"].Despawn(transform, Const.EnemyPoolTransform);
                LevelManager.aliveEnemy.Remove(this);
            }
        }

        /// <summary>
        /// Lets an integer pick the kill type by casting it straight to EnemyKilledBy.
        /// </summary>
        public virtual void Die(int type)
        {
            this.Die((EnemyKilledBy)type);
        }


        public virtual void SetPath(PathManager path, int framePauseAfterSetPath = 0)
        {
            // Spawns a pooled copy of the path at the enemy's position with the path's rotation,
            // so the route starts from where the enemy stands.
            newPathTransform = PoolManager.Pools["PathPool"].Spawn(
                path.transform, transform.position, path.transform.rotation);

            var bezierPathManager = newPathTransform.GetComponent<BezierPathManager>();
            // A Bezier path is calculated before it is handed to splineMove; otherwise the plain
            // PathManager is used.
            if (bezierPathManager != null)
            {
                bezierPathManager.CalculatePath();
                M_SplineMove.SetPath(bezierPathManager);
            }
            else
            {
                var pathManager = newPathTransform.GetComponent<PathManager>();
                M_SplineMove.SetPath(pathManager);
            }

            // Unity cannot start a coroutine on an inactive object, so the pause is skipped then.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(PauseAndResumeMoveAfterFrame(M_SplineMove.speed, framePauseAfterSetPath));
            }
        }

        /// <summary>
        /// With frame = 0 nothing happens. Otherwise the enemy crawls at speed 0.01 for that many
        /// frames, so frame 3 yields three times. It then gets back the speed read before the path
        /// was set, and RestartAnimator runs.
        /// </summary>
        protected virtual IEnumerator PauseAndResumeMoveAfterFrame(float startSpeed, int frame = 0)
        {
            if (frame > 0)
            {
                M_SplineMove.ChangeSpeed(0.01f);

                for (var i = 0; i < frame; i++)
                {
                    yield return null;
                }

                M_SplineMove.ChangeSpeed(startSpeed);
                RestartAnimator();
            }
        }

        /// <summary>
        /// Hook for subclasses, called only when a pause ends; it is empty here.
        /// </summary>
        protected virtual void RestartAnimator()
        {
        }

        public virtual void OnTakeDamage(int damage)
        {
            // HP may go below zero; any hit that brings it to 0 or less calls Die.
            currentHP -= damage;
            if (currentHP <= 0)
            {
                Die(EnemyKilledBy.Player);
            }
        }
    }
}
