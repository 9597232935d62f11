/*
 * Drives a spline-following enemy that can break off and home in on the player, or switch its
 * Left, Right and Fly animations by its sideways motion. Start caches the Rigidbody2D and
 * transform, and both per-frame routines read them, so they must run after Start. Each routine is
 * a UniRx EveryUpdate stream that ends once the enemy is removed, its HP reaches zero or it goes
 * inactive. AddTo ties the stream's lifetime to this object.
 */
using DG.Tweening;
using PathologicalGames;
using ZenveZa;
using QuickAccess = ZenveZa.QuickAccess;
using System;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

public class EnemyPurble : BaseEnemy1943
{
    private float TimeDelay;
    public Animator anim;
    private const string Left ="Left";
    private const string Right ="Right";
    private const string Fly ="Fly";
    private const string FollowPlane ="FollowPlane";
    private Rigidbody2D rb;
    private Transform thisTrans;
    private Vector2 pos;

    private float TimeCurrent = 0.05f;

    Quaternion newRotation;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        thisTrans = transform;
    }

    private Vector2 lastPos;

    public void EnemyPurbleFL()
    {
        M_SplineMove.Pause(0);
        Observable.EveryUpdate().TakeWhile((x) => !isRemoved && currentHP > 0 && gameObject.activeInHierarchy == true).Subscribe(((x) =>
        {
            if (QuickAccess.Player.transform != null)
            {
                if (Time.time > TimeDelay)
                {
                    // Limits the turn to one step per TimeCurrent (0.05 s). The Slerp and velocity
                    // below also run only on these ticks, not every frame.
                    TimeDelay = Time.time + TimeCurrent;
                    newRotation = Quaternion.LookRotation(QuickAccess.Player.transform.position - thisTrans.position,
                        Vector3.forward);
                    //// limit roatation angle here
                    newRotation.x = 0.0f;
                    newRotation.y = 0.0f;
                thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation,
                    newRotation, Time.deltaTime * 5);
                // Velocity points against the ship's up axis at 1.5 times the spline speed, so a
                // speed of 4 gives 6 units per second.
                rb.velocity = thisTrans.up * (-M_SplineMove.speed * 1.5f);
                }
            }
        })).AddTo(this);
    }


    public void WarningEnemy(GameObject Warning)
    {
        M_SplineMove.Pause(3);
        pos = new Vector2(transform.position.x, 7.13f);
        PoolManager.Pools["ItemPool"].Spawn(Warning, pos, Quaternion.identity);
    }

    public void EnemySub0Down()
    {
        Observable.EveryUpdate().TakeWhile((x) => !isRemoved && currentHP > 0 && gameObject.activeInHierarchy == true).Subscribe(((x) =>
        {
            if (thisTrans.position.x - lastPos.x > 0)
            {
                anim.Play(Right);
            }
            else if (thisTrans.position.x - lastPos.x < 0)
            {
                anim.Play(Left);
            }
            else
            {
                anim.Play(Fly);
            }

            // lastPos starts as the zero vector, so the first frame compares against the origin.
            lastPos = thisTrans.position;
        })).AddTo(this);
    }

    public void SetSpeed(float speed)
    {
        M_SplineMove.speed = speed;
    }

    public void SetAnim(string _anim)
    {
        anim.Play(_anim);
    }

    public void DropStar(GameObject Star)
    {
        PersistentSingleton<DropGoldHandler>.Instance.DropGold(thisTrans.position,
            DropGoldHandler.ObjectDropper.Enemy);
    }
}
