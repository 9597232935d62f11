/*
 * Scrolls this renderer's own material instance by speed UV units per second, letting the offset
 * grow without wrapping.
 */
using UnityEngine;

public class Water2DScript : MonoBehaviour
{

    Renderer rend;
    Material mat;
    public Vector2 speed = new Vector2(0.01f, 0f);

    private void Awake()
    {
        rend = GetComponent<Renderer>();
        mat = rend.material;
    }

    // Update is called once per frame
    private void LateUpdate()
    {
        mat.mainTextureOffset += Time.deltaTime * speed;
    }
}
