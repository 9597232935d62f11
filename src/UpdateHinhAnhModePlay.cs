/*
 * Puts the first entry of sprites on the renderer at start and again whenever
 * ShowPopUpChoose.ChooseMode fires, so sprites needs at least one element. OnDestroy removes the
 * handler so that a destroyed object is not called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateHinhAnhModePlay : MonoBehaviour
{

    public SpriteRenderer spriteRenderer;
    public Sprite[] sprites;
    void Start()
    {
        LoadSprite();
        ShowPopUpChoose.ChooseMode += LoadSprite;
    }
    private void OnDestroy()
    {
        ShowPopUpChoose.ChooseMode -= LoadSprite;
    }

    public void LoadSprite()
    {

            spriteRenderer.sprite = sprites[0];
      
    }
}
