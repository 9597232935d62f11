/*
 * Holds a single static flag and has no behaviour of its own.
 */
using UnityEngine;

public class EventItemUI : MonoBehaviour
{
    public static bool IsOnUIEvent;
}
