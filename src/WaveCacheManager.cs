/*
 * Builds an endless run of enemy waves from comma-separated difficulty patterns and scales enemy
 * HP per pattern. Awake spawns the first pattern at once and hooks the level manager's wave start.
 * Each later start spawns one random prefab for the next difficulty through AddWave, which
 * advances the pattern cursor and wave total. GetCurCoeff turns that total into an HP multiplier.
 */
using Sirenix.OdinInspector;
using ZenveZa;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class WaveCacheManager : SerializedMonoBehaviour
{
    public LevelManager levelManager;
    public ZigZag[] zigZags;
    public GOContainer[] wavePrefabos;

    private int curZigZagIndex;
    private int curZigZagOffset;

    Dictionary<int, GOContainer> difficultyToGOContainer = new Dictionary<int, GOContainer>();

    Dictionary<BaseEnemy, int> EnemyToDefaultHP = new Dictionary<BaseEnemy, int>();
    int sumWave;
    void Awake()
    {
        for (int i = 0; i < wavePrefabos.Length; i++)
        {
            // Dictionary.Add throws if two containers share a hardLevel.
            difficultyToGOContainer.Add(wavePrefabos[i].hardLevel, wavePrefabos[i]);
        }

        string[] arrWave1 = zigZags[0].zigzag.Split(',');
        for (int i = 0; i < arrWave1.Length; i++)
        {
            int difficulty = int.Parse(arrWave1[i]);
            GOContainer container = difficultyToGOContainer[difficulty];
            int rndIndex = Random.Range(0, container.gos.Length);
            // These first-pattern waves are only parented to the level manager; they skip AddWave
            // and get no OnInitEnemy hook.
            GameObject go = Instantiate(container.gos[rndIndex], Vector3.zero, Quaternion.identity);
            go.transform.parent = levelManager.transform;
        }

        levelManager.OnStartWave += OnStartWave;
        curZigZagIndex = 1;//Bỏ qua level đầu tiên
        curZigZagOffset = 0;
        sumWave = zigZags[0].zigzag.Split(',').Length;


    }

    public void OnStartWave(int waveIndex)
    {
        curZigZagIndex = curZigZagIndex % zigZags.Length;
        int difficulty = int.Parse(zigZags[curZigZagIndex].zigzag.Split(',')[curZigZagOffset]);
        GOContainer container = difficultyToGOContainer[difficulty];

        int rndIndex = Random.Range(0, container.gos.Length);
        GameObject go = Instantiate(container.gos[rndIndex], Vector3.zero, Quaternion.identity);
        AddWave(go);
        WaveManager wave = go.GetComponent<WaveManager>();
        foreach (var item in wave.mTM)
        {
            item.OnInitEnemy += OnInitEnemy;
        }
    }

    public void OnInitEnemy(BaseEnemy enemy)
    {
        // The first maxHP seen for an enemy is kept as its base, so scaling never compounds: base
        // 100 with coeff 1.5 gives 150 on every init, not 225 on the second. The int cast
        // truncates, so base 101 gives 151.
        if(EnemyToDefaultHP.TryGetValue(enemy,out int hp))
        {
            enemy.maxHP = (int)(hp * GetCurCoeff());
        }
        else
        {
            EnemyToDefaultHP.Add(enemy, enemy.maxHP);
            enemy.maxHP = (int)(enemy.maxHP * GetCurCoeff());
        }
        enemy.currentHP = enemy.maxHP;
        
    }

    public void AddWave(GameObject go)
    {
        WaveManager wave =   go.GetComponent<WaveManager>();
        levelManager.AddWave(wave);
        sumWave++;
        curZigZagOffset++;
        // After the last difficulty of a pattern, the cursor moves to the next pattern. Past the
        // final pattern it stays on the last one and repeats it from offset 0.
        if (curZigZagOffset == zigZags[curZigZagIndex].zigzag.Split(',').Length)
        {
            curZigZagIndex++;
            curZigZagOffset = 0;
        }

        if (curZigZagIndex == zigZags.Length)
        {
            curZigZagIndex = zigZags.Length - 1;
            curZigZagOffset = 0;
        }
    }

    private float GetCurCoeff()
    {
        int zigIndex = 0;

        // Adds pattern lengths until they reach sumWave. With lengths 3, 4 and 5, a sumWave of 5
        // stops at zigIndex 2 and uses the second coeff, and any sumWave from 8 up uses the third.
        for (int i = 0; i < sumWave; zigIndex++)
        {
            if (zigIndex >= zigZags.Length)
                break;

            i += zigZags[zigIndex].zigzag.Split(',').Length;
        }

        if (zigIndex >= zigZags.Length)
        {
            zigIndex = zigZags.Length;
        }

        // sumWave is at least 1 after Awake, so zigIndex is at least 1 here.
        return zigZags[zigIndex - 1].coeff;
    }
}
[System.Serializable]
public class GOContainer
{
    public int hardLevel;
    public GameObject[] gos;
}

/// <summary>
/// zigzag holds comma-separated difficulty numbers, each matching a GOContainer hardLevel; coeff
/// multiplies enemy HP.
/// </summary>
[System.Serializable]
public class ZigZag
{
    public string zigzag;
    public float coeff;
}
