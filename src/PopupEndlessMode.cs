/*
 * Declares PopupEndlessMode, a MonoBehaviour with no members of its own.
 */
using Squadron1943;
using UnityEngine;
using I2.Loc;
using ZenveZa;

public class PopupEndlessMode : MonoBehaviour {
}
