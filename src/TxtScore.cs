/*
 * Holds one Text reference for a score label and has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using Squadron1943.Network;

public class TxtScore : MonoBehaviour
{
    public Text txtScore;
}
