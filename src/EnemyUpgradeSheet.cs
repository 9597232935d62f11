using System.Collections.Generic;

/// <summary>
/// Enemy strength per bracket of five levels, one column a difficulty.
/// </summary>
[System.Serializable]
public class EnemyUpgradeSheet
{
    public int id;
    public float normalhpPower;
    public float hardhpPower;
    public float crazyhpPower;

    static Dictionary<int, EnemyUpgradeSheet> dictionary = new Dictionary<int, EnemyUpgradeSheet>();

    public static EnemyUpgradeSheet Get(int id)
    {
        return dictionary[id];
    }

    public static Dictionary<int, EnemyUpgradeSheet> GetDictionary()
    {
        return dictionary;
    }
}
