/*
 * Deserializes the inspector-assigned set in Awake, then in Start constructs an UpgradePlayer for
 * each UpgradeKind value 0, 1 and 2.
 */
using Elite.Data;
using UnityEngine;

public class InitUnitGame : MonoBehaviour
{
    [SerializeField]
    private SerializableSet serializableSet;

    private void Awake()
    {
        Deserializer.Deserialize(serializableSet);
    }


    private void Start()
    {
        for (int i = 0; i < 3; i++)
        {
            UpgradePlayer upgradePlayer = new UpgradePlayer((UpgradeKind)i);
        }
    }
}
