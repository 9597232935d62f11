/*
 * Scrolls downward at speed units per second and is deactivated, not despawned, on entering a
 * DeadZone-tagged trigger.
 */
using UnityEngine;

public class IsLand : MonoBehaviour
{
    public float speed = 0.3f;

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.down * speed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "DeadZone")
        {
            gameObject.SetActive(false);
        }
    }
}
