/*
 * Adds enemy behaviours outside the spline path: firing through a UbhShotCtrl and homing steering
 * driven by Rigidbody2D. Awake finds the BaseEnemy and body these need. Start copies the loop
 * setting to the shot controller. The public methods are entry points called from elsewhere.
 */
using System;
using ZenveZa;
using QuickAccess = ZenveZa.QuickAccess;
using UniRx;
using DG.Tweening;
using UnityEngine;

public class ExtendAction : MonoBehaviour
{
    private Vector2 directionFromPlayer;
    private float turn;

    [Space(5)]
    [Header("Extend Settings Shooting")]
    public UbhShotCtrl shotController;
    private BaseEnemy _base;
    private Rigidbody2D _rb;

    [Space(5)]
    [Header("Extend Settings Follow")] 
    public float rotatingSpeed = 300f;
    public float speed = 5f;

    public bool isLoopShooting = true;

    private void Awake()
    {
        _rb = GetComponent<Rigidbody2D>();
        _base = GetComponent<BaseEnemy>();
        if (_base==null || _rb==null)
        {
            War.Logger.LogWarning("This object: "+gameObject.name+" has not valid for ExtendAction. Missing Base Enemy or RigidBody2D");
        }
    }
    private void Start()
    {
        // m_loop is set here, before any StartShooting call can use it.
        if (shotController!=null)
        {
            shotController.m_loop = isLoopShooting;
        }
    }
    
    /// <summary>
    /// Pauses the spline, then steers every frame while the enemy is alive, not removed and active.
    /// AddTo(this) ends the subscription when this object is destroyed.
    /// </summary>
    public void EnemyFollowPlayer()
    {
        _base.M_SplineMove.Pause(0f);
        Observable.EveryUpdate()
            .TakeWhile(x=>!_base.isRemoved && _base.currentHP > 0 && gameObject.activeInHierarchy==true)
            .Subscribe(x =>
            {
                if (QuickAccess.Player.transform!=null)
                {
                    // directionFromPlayer points from the player to this enemy. The z of its cross
                    // product with transform.right is zero when the two are parallel and sets the
                    // sign and strength of the turn. The body always moves along its own right
                    // axis at speed.
                    directionFromPlayer = (Vector2)transform.position - (Vector2)QuickAccess.Player.transform.position;
                    directionFromPlayer.Normalize();
                    turn = Vector3.Cross(directionFromPlayer, transform.right).z;
                    _rb.angularVelocity = rotatingSpeed * turn;
                    _rb.velocity = transform.right * speed;
                }
            }).AddTo(this);
    }

    public void StartShooting()
    {
        if (shotController != null)
        {
            shotController.StartShotRoutine();
        }
    }
}
