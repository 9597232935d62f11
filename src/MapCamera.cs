using UnityEngine;

/// <summary>
/// Marks the camera of the level map, turned off while the store book is shown.
/// </summary>
public class MapCamera : MonoBehaviour
{
}
