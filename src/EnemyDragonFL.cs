/*
 * Leaves its spline when JetPlaneFollowPlayer or EnemyPlaneSon is called, then steers through a
 * UniRx EveryUpdate subscription. The subscription stops once the enemy is removed, out of HP or
 * inactive, and is disposed with the component. JetPlaneFollowPlayer homes for about 1.6 s and
 * then switches to FollowUp; EnemyPlaneSon turns toward the player in steps. An ID of
 * EnemyJetPlane also dies 7 s after each enable. rb and anim come from Start.
 */
using PathologicalGames;
using ZenveZa;
using QuickAccess = ZenveZa.QuickAccess;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class EnemyDragonFL : BaseEnemy1943
{

	private Rigidbody2D rb;

	Animator anim;

	float homingTime;

	const string State1 = "State1";

	const string State2 = "State2";


	private Transform thisTrans;

	private float turn;
	Vector2 directionFromPlayer;

	Vector3 lastDirection;
	float timer;

	public float speed = 5f;
	public float rotatingSpeed = 300f;
	bool checkfollowJet = true;

	string JetPlane = "EnemyJetPlane";

	private void Awake()
	{
		thisTrans = transform;
	}

	WaitForSeconds tempWait = new WaitForSeconds(1.6f);
	private void OnEnable()
	{
		checkfollowJet = true;
		homingTime = 0;
		if (ID == JetPlane)
		{
			StartCoroutine("WaitDieEnemy");
		}
	}

	System.Collections.IEnumerator WaitDieEnemy()
	{
		yield return new WaitForSeconds(7);
		Die(EnemyKilledBy.Player);
	}
	// Use this for initialization
	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
		anim = GetComponent<Animator>();

	}

	public void SetAnimFL(string _anim)
	{

		anim.SetTrigger(_anim);
	}

	public void JetPlaneFollowPlayer()
	{
		M_SplineMove.Pause(0);
		Observable.EveryUpdate()
		.TakeWhile(x => !isRemoved && currentHP > 0 && gameObject.activeInHierarchy == true)
		.Subscribe(x =>
		{
			if (QuickAccess.Player.transform != null)
			{
				if (checkfollowJet)
				{
					directionFromPlayer = thisTrans.position - QuickAccess.Player.transform.position;
					directionFromPlayer.Normalize();

					// Above the player, direction (0, 1) and right (1, 0) give z = -1. Angular
					// velocity becomes -300, a clockwise spin that swings right toward the player.
					turn = Vector3.Cross(directionFromPlayer, thisTrans.right).z;

					rb.angularVelocity = rotatingSpeed * turn;
					rb.velocity = thisTrans.right * speed;

					// A new coroutine starts every homing frame, and the first one to finish its
					// 1.6 s wait ends homing.
					StartCoroutine(TranformUp());
				}
				else
				{
					FollowUp();
				}
			}

		}).AddTo(this);
	}

	void FollowUp()
	{
		lastDirection = Vector3.right;

		Quaternion rot = Quaternion.LookRotation(lastDirection, Vector3.forward);
		rot.x = 0f;
		rot.y = 0f;

		// 12 / 0.06 is 200, so t reaches 1 at any frame of 0.005 s or longer. Slerp clamps t, so
		// the rotation snaps in one step.
		thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, rot, 12 / 0.06f * Time.deltaTime);
		rb.velocity = thisTrans.right * speed;
		anim.Play(State2);
	}
	private IEnumerator TranformUp()
	{
		// homingTime is shared by every running coroutine, so State1 starts once the added frame times
		// reach 1.2.
		homingTime += Time.deltaTime;

		if (homingTime >= 1.2f)
		{
			anim.Play(State1);
		}

		yield return tempWait;

		checkfollowJet = false;

	}

	float timeCur = 0.04f;
	public void EnemyPlaneSon()
	{

		M_SplineMove.Pause(0);
		Observable.EveryUpdate()
		.TakeWhile(x => !isRemoved && currentHP > 0 && gameObject.activeInHierarchy == true)
		.Subscribe(x =>
		{
			if (QuickAccess.Player.transform != null)
			{
				if (Time.time > timer)
				{
					// Steering refreshes at most every timeCur seconds, which at 60 fps is about
					// every third frame.
					timer = Time.time + timeCur;

					Quaternion rot = Quaternion.LookRotation(QuickAccess.Player.transform.position - thisTrans.position, Vector3.forward);
					rot.x = 0f;
					rot.y = 0f;

					thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, rot, 1 / 0.06f * Time.deltaTime);
					// Negative up means it moves along its local down axis.
					rb.velocity = thisTrans.up * -speed;
				}
			}
		}).AddTo(this);
	}

	public void DieEnemy()
	{
		Die(EnemyKilledBy.Player);
	}

	public void StopPath()
	{
		M_SplineMove.Pause(0);
	}

	public void DropStar(GameObject Star)
	{
		PersistentSingleton<DropGoldHandler>.Instance.DropGold(thisTrans.position, DropGoldHandler.ObjectDropper.Enemy);
	}
}
