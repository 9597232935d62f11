using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The level map of the menu. The scene gives it its level nodes, level 1 first, and the character
/// that stands on them. A level above 1 unlocks at a difficulty once the level before has a result
/// there.
/// </summary>
public class LevelsMap : MonoBehaviour
{
    public const int LEVEL_COUNT = 50;

    public static LevelsMap _instance;

    /// <summary>
    /// The highest level unlocked, as last computed (Awake, Reset, CompleteLevel); read after a
    /// scene load.
    /// </summary>
    public static int logLevelHighest;

    public static event EventHandler<LevelReachedEventArgs> LevelSelected;

    public Transform[] levels;
    public Transform character;
    public float walkDuration = 1f;

    /// <summary>
    /// The highest level unlocked at ShowPopUpChoose.modePlay.
    /// </summary>
    public int LevelHighest
    {
        get { return GetLevelHighest(ShowPopUpChoose.modePlay); }
    }

    private void Awake()
    {
        _instance = this;
        logLevelHighest = LevelHighest;
    }

    public static bool IsLevelLockedAtMode(int level, int mode)
    {
        return level > 1 && ClientDataCache.GetLevelStarCountXY(level - 1, mode) <= 0;
    }

    private static int GetLevelHighest(int mode)
    {
        int level = 1;
        while (level < LEVEL_COUNT && !IsLevelLockedAtMode(level + 1, mode))
        {
            level++;
        }
        return level;
    }

    public static void CompleteLevel(int level, int stars, int mode)
    {
        ClientDataCache.SetLevelStarCountXY(level, mode, stars);
        logLevelHighest = GetLevelHighest(mode);
    }

    /// <summary>
    /// A tap on a level node.
    /// </summary>
    public static void OnLevelSelected(int number)
    {
        LevelSelected?.Invoke(_instance, new LevelReachedEventArgs(number));
    }

    public static void GoToLevel(int number)
    {
        _instance.character.DOKill();
        _instance.character.position = _instance.levels[number - 1].position;
    }

    public void SetCameraToCharacter()
    {
        Transform cameraTransform = Camera.main.transform;
        cameraTransform.position = new Vector3(character.position.x, character.position.y, cameraTransform.position.z);
    }

    /// <summary>
    /// Recomputes the highest level for the current difficulty and puts the character on it.
    /// </summary>
    public void Reset()
    {
        logLevelHighest = LevelHighest;
        GoToLevel(logLevelHighest);
    }

    public void WalkToLevelInternal(int number)
    {
        character.DOMove(levels[number - 1].position, walkDuration);
    }
}
