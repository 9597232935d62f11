using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Component with a private list of player objects.
/// </summary>
public class PlayerSelectPreview : MonoBehaviour {

    private List<GameObject> listPlayers;

}
