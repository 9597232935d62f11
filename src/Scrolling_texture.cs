using UnityEngine;

public class Scrolling_texture : MonoBehaviour
{
    private Renderer sprites;
    private float offset;
    private float offset2;

    public float scrollSpeed = 0.9f;
    public float scrollSpeed2 = 0.9f;

    // Start is called before the first frame update
    void Start()
    {
        sprites = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        offset = Time.time * scrollSpeed;
        offset2 = Time.time * scrollSpeed2;
        // Offsets grow from total scaled time, so X moves by scrollSpeed2 and Y moves downward by
        // scrollSpeed.
        sprites.material.mainTextureOffset = new Vector2(offset2, -offset);
    }
}
