/*
 * Holds five player settings in memory: music, sound, control type, sensitivity and skill
 * position. It seeds them in SaveGame on first run and loads them in Awake. Each Change method
 * updates the field and raises its static event, but it does not save. The values reach storage
 * only through SaveAll, which runs on OnDestroy and when the application pauses, so a change made
 * just before a crash without a pause is lost.
 */
using BayatGames.SaveGamePro;
using Elite.Constant;
using System;

namespace Elite.Data
{
public class SettingHandler : PersistentSingleton<SettingHandler>
{   
    /// <summary>
    /// Each event starts with a no-op handler, so the Change methods invoke them without null
    /// checks.
    /// </summary>
    public static event Action<bool> MusicChanged  =
                                (bool a) => {};
    public static event Action<bool> SoundChanged  =
                                (bool a) => {};
    public static event Action<ControlType> ControlTypeChanged  =
                                (ControlType a) => {};
    public static event Action<int> SensivityChanged  =
                                (int a) => {};
    public static event Action<SkillPosition> SkillPositionChanged  =
                                (SkillPosition a) => {};

    private bool isOnMusic;
    private bool isOnSound;
    private ControlType controlType;
    private int sensivity;
    private SkillPosition skillPosition;

    //Override Awake of base class
    protected override void Awake() 
    {
        base.Awake();
       
        //init at first time
        if(!SaveGame.Exists("IsOnMusic"))
        {   
            SaveGame.Save<bool>("IsOnMusic",true);
            SaveGame.Save<bool>("IsOnSound",true);
            SaveGame.Save<ControlType>("ControlType",ControlType.Relative);
            SaveGame.Save<int>("Sensivity",1);
            SaveGame.Save<SkillPosition>("SkillPosition",SkillPosition.Left);
        }

        isOnMusic = SaveGame.Load<bool>("IsOnMusic");
        isOnSound = SaveGame.Load<bool>("IsOnSound");
        controlType = SaveGame.Load<ControlType>("ControlType");

        sensivity = SaveGame.Load<int>("Sensivity");
        skillPosition = SaveGame.Load<SkillPosition>("SkillPosition");
    }
    //setting

    public bool GetMusicState()
    {
        return isOnMusic;
    }

    public bool GetSoundState()
    {
        return isOnSound;
    }

    public ControlType GetControlType()
    {
        return controlType;
    }

    public int GetSensivity()
    {
        return sensivity;
    }

    public SkillPosition GetSkillPosition()
    {
        return skillPosition;
    }

    //Call ui

    public void ChangeMusicSetting()
    {
        // The toggle and the event both use the new value, e.g. true becomes false and listeners
        // receive false.
        isOnMusic = ! isOnMusic ;
        MusicChanged(isOnMusic);
    }

    public void ChangeSoundSetting()
    {
        isOnSound = ! isOnSound ;
        SoundChanged(isOnSound);
    }

    public void ChangeControlType(ControlType type)
    {
        controlType = type ;
        ControlTypeChanged(type);
    }

    public void ChangeSensivity(int sen)
    {
        // Any int is stored as given, with no range check.
        sensivity = sen ;
        SensivityChanged(sen);
    }

    public void ChangeSkillPosition(SkillPosition skillPos)
    {
        skillPosition = skillPos;
        SkillPositionChanged(skillPos);
    }

    void OnDestroy() 
    {
        SaveAll();
    }

    /// <summary>
    /// Writes all five keys, including any that did not change.
    /// </summary>
    void SaveAll()
    {
        SaveGame.Save<bool>("IsOnMusic",isOnMusic);

        SaveGame.Save<bool>("IsOnSound",isOnSound);
         
        SaveGame.Save<ControlType>("ControlType",controlType);

        SaveGame.Save<int>("Sensivity",sensivity);

        SaveGame.Save<SkillPosition>("SkillPosition",skillPosition);
    }

    void OnApplicationPause(bool pause) 
    {
        // Only the pausing call saves; resuming (pause false) does nothing.
        if(pause)
        {
            SaveAll();
        }
    }
}
}
