/*
 * Runs a full-screen player skill. When onUseSkill fires, movingObject sweeps from below the
 * camera view to above it. Meanwhile two coroutines run side by side: one spawns explosions near
 * the object and shakes the camera, the other repeatedly damages every alive enemy and releases
 * the on-screen bullets. Start derives every timing from the orthographic camera size, its aspect
 * and velocity, so it must run before the first use. _duringSkill blocks a new use until the sweep
 * tween completes. _reachEndOfDealDamageTime, set by the damage loop, also ends the explosion
 * loop.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using ZenveZa;
using QuickAccess = ZenveZa.QuickAccess;
using UnityEngine;
using War;
using Logger = War.Logger;

public class PlayerSkill : MonoBehaviour
{
    [Header("Moving Configuration")]
    public Transform movingObject;
    private Vector3 _posToStartMoving;
    /// <summary>
    /// Units per second of the sweep; _timeMoving and the damage duration are both divided by it.
    /// </summary>
    [Range(2, 16)] public float velocity = 4f;
    public float deltaYStarter = 3f;
    private float _finalYToStop;
    
    [Header("Damage")] 
    private float _timeMoving;
    private float _timeDealDamage;
    [SerializeField][Range(0.3f, 1.5f)]
    private float _timeDealDamageEach;

    [Header("Explosion Configuration")]
    [SerializeField][Range(0.05f, 0.3f)]
    private float _timeEachExplosion;
    public GameObject explosionPrefab;

    private float _halfWidth = 4.5f;

    private const float DeltaYFromOrigin = 3f;
    private const float OriginAspect = 0.5625f;
    private int _damage;
    private bool _reachEndOfDealDamageTime = false;
    private bool _duringSkill;

    [SerializeField][Range(0.5f, 2f)]
    private float _waitTimeDrop;

    private WaitForSeconds _waitDropTime;
    private WaitForSeconds _waitDropTimeEach;
    private WaitForSeconds _waitDealTimeEach;
    private Sequence _seq;

    private Camera _cam;

    private void Awake()
    {
        _cam = Camera.main;
    }

    private void Start()
    {
        // Example: orthographicSize 8 and deltaYStarter 3 give 16 + 6 = 22 units; with velocity 4,
        // _timeMoving is 5.5 s.
        var yTotal = (_cam.orthographicSize * 2f) + (2f * deltaYStarter);
        var aspect = _cam.aspect;
        _halfWidth = _cam.orthographicSize * aspect;
        _timeMoving = yTotal / velocity;
        // With velocity 4 this gives 4 s of damage before any aspect scaling.
        var expected = 16f /velocity;
        _timeDealDamage = expected;
        // Wider screens shorten both the damage duration and its interval by aspect / 0.5625.
        // Example: aspect 0.75 gives about 1.333, so 4 s becomes 3 s and an interval of 0.9
        // becomes 0.675.
        if (aspect > OriginAspect)
        {
            var delta = aspect / OriginAspect;
            _timeDealDamage = expected / delta;
            // Scales the serialized field in place, so the scaled value is what the cached wait
            // below uses.
            _timeDealDamageEach /= delta;
        }
        _posToStartMoving = Vector3.zero;
        // Start y and stop y are mirror images, for example -11 and +11, so the object enters and
        // leaves fully outside the view.
        _posToStartMoving.y = -_cam.orthographicSize - deltaYStarter;
        _finalYToStop = -_posToStartMoving.y;
        // Waits are cached once and reused by every loop iteration instead of being allocated each
        // time.
        _waitDropTime = new WaitForSeconds(_waitTimeDrop);
        _waitDropTimeEach = new WaitForSeconds(_timeEachExplosion);
        _waitDealTimeEach = new WaitForSeconds(_timeDealDamageEach);
        // AutoKill is off and the sequence is paused, so the same shake can be replayed with
        // Restart on every explosion pair.
        _seq = DOTween.Sequence().Append(_cam.DOShakeRotation(0.06f, 0.7f, 1)).Join(_cam.DOShakePosition(0.06f, 0.06f, 1)).SetAutoKill(false).SetRecyclable(true);
        _seq.Pause();
        
        QuickAccess.Player.Attack.onUseSkill += UseSkill;
    }

    public void ReSubscribe()
    {
        // Adds another handler on each call; if two are attached, the second call in the same
        // event returns early on _duringSkill.
        QuickAccess.Player.Attack.onUseSkill += UseSkill;
    }

    private void UseSkill(int damage)
    {
        if (_duringSkill == true)
        {
            return;
        }
        
        // _damage is taken only from the first use; later damage arguments are ignored while it is
        // positive.
        if (_damage <= 0)
        {
            _damage = damage;
        }

        Logger.Log("On Use Skill");
        movingObject.localPosition = _posToStartMoving;
        movingObject.gameObject.SetActive(true);
        _reachEndOfDealDamageTime = false;
        _duringSkill = true;
        // Only this completion clears _duringSkill and parks the object back at the start
        // position.
        movingObject.DOLocalMoveY(_finalYToStop, _timeMoving).OnComplete(() =>
        {
            _duringSkill = false;
            movingObject.gameObject.SetActive(false);
            movingObject.localPosition = _posToStartMoving;
        });
        
        StartCoroutine(StartDropBomb());
        StartCoroutine(StartDealDamage());
    }

    private IEnumerator StartDropBomb()
    {
        yield return _waitDropTime;
        var timer = 0f;
        var times = 0;

        // timer counts nominal intervals, not measured time; the loop also stops once the damage
        // loop sets the shared flag.
        while (!_reachEndOfDealDamageTime)
        {
            if (timer >= _timeMoving)
            {
                yield break;
            }
            var positionToDrop = GenerateExplosionPosition();
            Fu.SpawnExplosion(explosionPrefab, positionToDrop);

            timer += _timeEachExplosion;
            // Shakes on explosions 0, 2, 4 and so on, that is, every other one.
            if (times % 2 == 0)
            {
                _seq.Restart();
            }

            times++;
            yield return _waitDropTimeEach;
            
        }
    }

    private IEnumerator StartDealDamage()
    {
        yield return _waitDropTime;
        var timer = 0f;

        while (!_reachEndOfDealDamageTime)
        {
            if (timer >= _timeDealDamage)
            {
                // Setting the flag here also makes StartDropBomb stop at its next check.
                _reachEndOfDealDamageTime = true;
                yield break;
            }

            Logger.Log("Take amage skill: " + _damage);

            //Damage all alive enemies
            for (int i = LevelManager.aliveEnemy.Count - 1; i >= 0; i--)
            {
                LevelManager.aliveEnemy[i].OnTakeDamage(_damage);
            }

            //Remove all enemies bullet in screen
            for (int i = PlayerAttack.onScreenBulletList.Count - 1; i >= 0; i--)
            {
                // Also iterates backwards, for the same reason, in case releasing a bullet removes
                // it from onScreenBulletList.
                UbhObjectPool.instance.ReleaseBullet(PlayerAttack.onScreenBulletList[i].GetBullet());
            }
            
            timer += _timeDealDamageEach;
            yield return _waitDealTimeEach;
        }
    }

    private Vector3 GenerateExplosionPosition()
    {
        var position = movingObject.position;
        // Explosions land within 3 units below the object. X stays 1 unit inside each screen edge,
        // for example between -3.5 and 3.5 when _halfWidth is 4.5.
        var y = position.y - DeltaYFromOrigin;
        var generatePos = Vector3.zero;
        generatePos.x = Random.Range(-_halfWidth + 1f, _halfWidth - 1f);
        generatePos.y = Random.Range(y, position.y);
        
        return generatePos;
    }

    /// <summary>
    /// Odin shows this as an inspector button to trigger the skill with 500 damage.
    /// </summary>
    [Button()]
    public void TestSkill()
    {
        UseSkill(500);
    }
}
