/*
 * Test panel whose two buttons raise or lower PlayerController.speed in steps of 10 and show the
 * new value.
 */
using ZenveZa;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TestSpeedPlayer : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(CoroutineGetPlayerController());

        btnIncrease.onClick.AddListener(() => {
            IncreaseSpeed();
        });

        btnDecrease.onClick.AddListener(() => {
            DecreaseSpeed();
        });
    }

    IEnumerator CoroutineGetPlayerController()
    {
        // The search runs after the first frame ends. It replaces any Inspector-assigned player,
        // with null if none is found.
        yield return new WaitForEndOfFrame();
        player = FindObjectOfType<PlayerController>();
    }
    public void IncreaseSpeed()
    {
        player.speed += 10;
        text.text = player.speed.ToString();
    }

    public void DecreaseSpeed()
    {
        // Prevents going below zero from a non-negative start. Example: 15 drops to 5, then 5 is
        // blocked.
        if (player.speed >= 10)
        {
            player.speed -= 10;
            text.text = player.speed.ToString();
        }
    }

    public Text text;
    public PlayerController player;
    public Button btnIncrease, btnDecrease;
}
