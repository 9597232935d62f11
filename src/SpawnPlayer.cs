using UnityEngine;

/// <summary>
/// The place a backup plane comes in (the object tagged "Respawn"), with a plane prefab for each
/// aircraft, in AirCraftKind order.
/// </summary>
public class SpawnPlayer : MonoBehaviour
{
    public GameObject[] planes;

    public void Spawn(int aircraftIndex)
    {
        Instantiate(planes[aircraftIndex], transform.position, Quaternion.identity);
        GameplayUI.Instance.UpdateCallback();
        FindObjectOfType<PlayerSkill>().ReSubscribe();
    }
}
