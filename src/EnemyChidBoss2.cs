/*
 * Steers by rigidbody. On each enable it picks a random point with x in [-3.7, 3.7] and y 9, waits
 * 0.2 s, then heads there for about 3 s before turning toward the player. LookAt2D both turns and
 * moves, rewriting velocity every frame it runs. Turn plays once per enable.
 */
using PathologicalGames;
using ZenveZa;
using QuickAccess = ZenveZa.QuickAccess;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyChidBoss2 : BaseEnemy1943
{
    public float speed;

    private Vector2 newPosition;

    bool steering;

    private Rigidbody2D rig;

    const string Turn = "Turn";

    public Animator anim;

    

    private Transform thisTrans;

    private float distanceX;

    private float distanceY;


    bool approaching = true;
    bool turnPending = true;

    private float angle;


    private Quaternion endRotation;

    float rotateSpeed = 5;

    void Start()
    {
        thisTrans = transform;
        rig = GetComponent<Rigidbody2D>();

    }
    private void OnEnable()
    {
        approaching = true;
        steering = false;

        turnPending = true;
        

        newPosition = new Vector2(Random.Range(-3.7f,3.7f), 9);
        StartCoroutine(Wait());
    }

    // Update is called once per frame
    void Update()
    {
        
        // Two phases. It steers toward newPosition, then, after the delay clears approaching, steers
        // toward the player and plays Turn once.
        if (steering)
        {
            if (approaching)
            {
                LookAt2D(newPosition);
                MoveFollowPlayer();
            }
            else
            {
                if (QuickAccess.Player.transform)
                {
                    LookAt2D(QuickAccess.Player.transform.position);
                }

                

                if (turnPending)
                {
                    anim.Play(Turn);
                    turnPending = false;
                }

            }
        }
       
    }

    public void StopPath()
    {
        M_SplineMove.Pause(0);
    }

    void MoveFollowPlayer()
    {
        // Called every frame while approaching is true. The first scheduled callback ends the approach
        // about 3 s after it starts.
        this.Delay(3, () =>
        {
            
            approaching = false;
        });
        
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.2f);
        steering = true;

    }
    private void LookAt2D(Vector2 lookAtPosition)
    {
        distanceX = lookAtPosition.x - thisTrans.position.x;
        distanceY = lookAtPosition.y - thisTrans.position.y;

        // Atan2(x, y) measures from +y toward +x, and the Vector3.back axis makes positive angles
        // clockwise. So up faces the target: dx 1, dy 0 gives angle 90, and up becomes (1, 0).
        angle = (Mathf.Atan2(distanceX, distanceY) * Mathf.Rad2Deg);

        endRotation = Quaternion.AngleAxis(angle, Vector3.back);
        // Covers deltaTime*5 of the remaining turn per frame, about 0.08 at 60 fps, so the heading
        // eases in.
        thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, endRotation, Time.deltaTime * rotateSpeed);

        // Velocity follows the current heading, not the target direction, so the path curves while
        // turning.
        rig.velocity = (thisTrans.up * speed);
    }



    public void DropStar(GameObject Star)
    {
        PersistentSingleton<DropGoldHandler>.Instance.DropGold(thisTrans.position, DropGoldHandler.ObjectDropper.Enemy);
    }
}
