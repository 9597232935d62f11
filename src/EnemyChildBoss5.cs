/*
 * Moves by rigidbody velocity in two phases. After each enable it heads toward a random point with
 * x in [-3.7, 3.7] and y 9.5 for about 3 s, then acts by ID. Enemy39 and FollowPlaneShip chase the
 * player and pick Left, Right or Fly from horizontal movement for the first 2 s; Enemy39 then
 * plays State1, then State2. Other IDs get no further steering after the approach.
 */
using PathologicalGames;
using ZenveZa;
using QuickAccess = ZenveZa.QuickAccess;
using UnityEngine;

public class EnemyChildBoss5 : BaseEnemy1943
{
	Vector2 offsetToBody;

	const string Left = "Left";
	const string Right = "Right";
	const string Fly = "Fly";
	const string State1 = "State1";
	const string State2 = "State2";
	const string Enemy39 = "Enemy39";
	const string FollowPlaneShip = "FollowPlaneShip";

	private Vector2 lastPos;
	public float speed;

	private Vector2 newPosition;

	private Rigidbody2D rig;

	public Animator anim;

	private float chaseTime;

	private Transform thisTrans;

	private Vector3 lastDirection;
	private float distanceX;
	private float distanceY;
	private float angle;
	private Quaternion endRotation;
	float rotateSpeed = 5;


	private void Awake()
	{
		thisTrans = transform;
	}

	bool approaching = true;

	private void OnEnable()
	{
		approaching = true;
		newPosition = new Vector2(UnityEngine.Random.Range(-3.7f, 3.7f), 9.5f);
		// Fetched on each enable, before the first Update can reach LookAt2D.
		rig = GetComponent<Rigidbody2D>();
		chaseTime = 0;
	}

	private void Update()
	{
		if (approaching)
		{
			LookAt2D(newPosition);
			MoveFollowPlayer();
		}
		else
		{
			// chaseTime counts only from the chase phase. For the first 2 s the animation follows
			// sideways movement, then State1 until 2.4 s, then State2.
			if (ID == Enemy39)
			{
				chaseTime += Time.deltaTime;

				if (QuickAccess.Player.transform)
				{
					LookAt2D(QuickAccess.Player.transform.position);
				}

				if (chaseTime <= 2)
				{
					// Compares with the position stored at the end of the previous such frame. No
					// horizontal change plays Fly.
					if (thisTrans.position.x - lastPos.x > 0)
						anim.Play(Right);
					else if (thisTrans.position.x - lastPos.x < 0)
						anim.Play(Left);
					else
						anim.Play(Fly);

					lastPos = thisTrans.position;
				}

				else if (chaseTime > 2 && chaseTime < 2.4f)
				{
					anim.Play(State1);
				}
				else if (chaseTime >= 2.4f)
				{

					// Vector2.up is the world point (0, 1) here. The player LookAt2D already ran
					// this frame, so both apply a turn step and this call sets the final velocity.
					LookAt2D(Vector2.up);
					anim.Play(State2);
				}
			}
			else if (ID == FollowPlaneShip)
			{
				chaseTime += Time.deltaTime;

				if (QuickAccess.Player.transform)
				{
					LookAt2D(QuickAccess.Player.transform.position);
				}

				if (chaseTime <= 2)
				{
					if (thisTrans.position.x - lastPos.x > 0)
						anim.Play(Right);
					else if (thisTrans.position.x - lastPos.x < 0)
						anim.Play(Left);
					else
						anim.Play(Fly);

					lastPos = thisTrans.position;
				}
			}
		}
	}

	public void StopPath()
	{
		M_SplineMove.Pause(0);
	}
	/// <summary>
	/// Called every frame while approaching is true. The first callback ends the approach about 3 s
	/// later.
	/// </summary>
	void MoveFollowPlayer()
	{
		this.Delay(3, () =>
		{

			approaching = false;

		});
	}


	private void LookAt2D(Vector2 lookAtPosition)
	{

		distanceX = lookAtPosition.x - thisTrans.position.x;
		distanceY = lookAtPosition.y - thisTrans.position.y;

		// A target straight above gives angle 0 and one straight left gives -90, which the
		// Vector3.back axis turns into up pointing at (-1, 0).
		angle = (Mathf.Atan2(distanceX, distanceY) * Mathf.Rad2Deg);

		endRotation = Quaternion.AngleAxis(angle, Vector3.back);
		thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, endRotation, Time.deltaTime * rotateSpeed);

		rig.velocity = (thisTrans.up * speed);
	}


	public void DropStar(GameObject Star)
	{
		PersistentSingleton<DropGoldHandler>.Instance.DropGold(thisTrans.position,DropGoldHandler.ObjectDropper.Enemy);
	}
}
