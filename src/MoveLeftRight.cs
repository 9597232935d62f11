/*
 * Moves an enemy back and forth along one local axis and reverses when it enters a trigger tagged
 * CheckRayCang. It spawns an explosion effect when a player bullet touches it while its HP is
 * already zero or below.
 */
using UnityEngine;
using ZenveZa;

public class MoveLeftRight : MonoBehaviour
{
    public BaseEnemy baseEnemy;
    public GameObject explosionPrefab;

    [SerializeField] float speed = 1;
    public bool isLeft;
    public bool isMoveHorizontal;
    public Transform pointExplosion;

    void Update()
    {
        if (isMoveHorizontal)
            MoveHorizontal();
        else
            MoveVertical();
    }

    void MoveHorizontal()
    {
        // When isLeft is false the object moves left (or up in MoveVertical); when it is true it
        // moves right (or down). speed is in units per second through Time.deltaTime.
        if (!isLeft)
        {
            transform.Translate(Vector3.left * Time.deltaTime * speed);
        }
        else
        {
            transform.Translate(Vector3.right * Time.deltaTime * speed);
        }
            
    }

    void MoveVertical()
    {
        if (!isLeft)
            transform.Translate(Vector3.up * Time.deltaTime * speed);
        else
            transform.Translate(Vector3.down * Time.deltaTime * speed);
    }

    public void Explosion()
    {
        if (explosionPrefab != null)
        {
            ZenveZa.Fu.SpawnExplosion(explosionPrefab, pointExplosion.position, Quaternion.identity);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "CheckRayCang")
        {
            isLeft = !isLeft;
        }

        if (other.tag == "PlayerBullet" && baseEnemy.currentHP <= 0)
        {
            Explosion();
        }
    }
}
