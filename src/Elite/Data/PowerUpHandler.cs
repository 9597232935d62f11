/*
 * Keeps a persistent count and a chosen flag for each of four power-up kinds, stored with
 * SaveGame. On first run Awake writes default records, then loads every record into powerUps and
 * subscribes to scene changes. The UI reads records through GetPowerUp, toggles choices with
 * ChoosePowerUp, and changes counts with Add and Minus, which raise PowerUpNumberChanged and save
 * at once. Entering a gameplay scene spends one of each chosen kind, and a menu scene clears all
 * choices. ResetStateToNotChoosing gives that one unit back and clears the choice.
 */
using BayatGames.SaveGamePro;
using Elite.Constant;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;

namespace Elite.Data
{
public class PowerUpHandler : PersistentSingleton<PowerUpHandler>
{
    /// <summary>
    /// Count of kinds; every parallel array below holds this many entries, and index i in each one
    /// belongs to (PowerUpKind)i.
    /// </summary>
    private const int NUMBER_OF_KIND_POWERUP = 4;

    /// <summary>
    /// Starts with an empty handler so Add and Minus can raise it without a null check; it carries
    /// the kind and the signed change, e.g. -1 when one is spent.
    /// </summary>
    public static event Action<PowerUpKind,int> PowerUpNumberChanged =
                                (PowerUpKind a ,int b) => {};
    
    private PowerUpInfo[] powerUps;

    /// <summary>
    /// Save keys in PowerUpKind order; Awake treats the presence of the first key alone as proof
    /// that all four records exist.
    /// </summary>
    private string []keys = {"PowerUpMagnetic",
                            "PowerUpHP",
                            "PowerUpDoubleStar",
                            "PowerUpBooters"};

    /// <summary>
    /// This and the default arrays below are read only by Awake's first-run branch; later launches
    /// take every value from the save.
    /// </summary>
    private string [] defaultName = {"Magnetic",
                            "HP",
                            "DoubleStar",
                            "Booters"};

    private int [] defaultStarToBuy = {250,
                                        1000,
                                        250,
                                        500};

    private string [] defaultDescription ={"Full power of magnet",
                                        "Increasing 50% HP when start level",
                                        "Double stars gain  this stage",
                                        "Select booters to starts easier"};

    private int[] defaultRemainNumber = {0,0,0,0};

    protected override void Awake() 
    {
        base.Awake();
        //init at first time
        if(!SaveGame.Exists(keys[0]))
        {   
            // First run: one record per kind, with a count of 0 and the matching price, written
            // unchosen.
            for (int i = 0; i < NUMBER_OF_KIND_POWERUP; i++)
            {
                PowerUpInfo ssample = new PowerUpInfo(defaultName[i],
                                                    defaultDescription[i],
                                                    defaultRemainNumber[i],
                                                    defaultStarToBuy[i],
                                                    false);
                SaveGame.Save<PowerUpInfo>(keys[i],ssample);
            }
        }

        //init
        powerUps = new PowerUpInfo[NUMBER_OF_KIND_POWERUP];
        for (int i = 0; i < NUMBER_OF_KIND_POWERUP; i++)
        {  
            powerUps[i] = new PowerUpInfo();
            powerUps[i] = SaveGame.Load<PowerUpInfo>(keys[i]);
            // A choice never survives a restart: isChoosing is forced false here even though Save
            // and SaveAll write the flag out.
            powerUps[i].isChoosing = false;
        }  

        // OnSceneChanged is the only code here that spends chosen power-ups on its own, so this
        // subscription is what ties consumption to scene loads.
        SceneManager.activeSceneChanged += OnSceneChanged;
    }

    /// <summary>
    /// Reloads one entry from the save if it is null. It does nothing for an index outside 0..3 or
    /// before Awake has built the array, leaving the caller's own powerUps access to handle that.
    /// </summary>
    private void CheckNullPowerUp(int index)
    {
        if(index < 0 || index >= NUMBER_OF_KIND_POWERUP )
        {
            return;
        }

        if(powerUps == null)
        {
            return;
        }

        if(powerUps[index] == null)
        {
            powerUps[index] = new PowerUpInfo();
            powerUps[index] = SaveGame.Load<PowerUpInfo>(keys[index]);
            powerUps[index].isChoosing = false;
        }
    }

    /// <summary>
    /// The gameplay test runs first, so a scene name containing both "Level" and "Menu" takes the
    /// spend path.
    /// </summary>
    private void OnSceneChanged(Scene previousScene, Scene nextScene)
    {
        if(nextScene.name.Contains("Level") || 
            nextScene.name.Contains("EndBoss") ||
            nextScene.name.Contains("EndLess"))
        {
            for (int i = 0; i < NUMBER_OF_KIND_POWERUP; i++)
            {
                // isChoosing stays true after the deduction, so a second gameplay scene before any
                // menu spends again: chosen HP at 3 becomes 2, then 1.
                if(powerUps[i].isChoosing)
                {   
                    MinusPowerUpNumber((PowerUpKind)i,1);
                }
            }
        }
        else if(nextScene.name.Contains("Menu"))
        {
            for (int i = 0; i < NUMBER_OF_KIND_POWERUP; i++)
            {
                // Choices are cleared in memory only; nothing is saved here.
                powerUps[i].isChoosing = false;
            }           
        }
    }

    //Phục vụ UI (hiển thị ra ngoài menu,), game play(lúc chơi bắt đầu)
    public PowerUpInfo GetPowerUp(PowerUpKind kind)
    {
        CheckNullPowerUp((int)kind);    
        return powerUps[(int)kind];
    }

    // nhấn hoặc nhả
    public void ChoosePowerUp(PowerUpKind kind)
    {
        CheckNullPowerUp((int)kind);
        // Toggles in memory only, without saving; the remaining count is not consulted.
        powerUps[(int)kind].isChoosing = ! powerUps[(int)kind].isChoosing;
    }

    //phục vụ UI
    public void AddPowerUpNumber(PowerUpKind kind,int amount)
    {
        CheckNullPowerUp((int)kind);    
        powerUps[(int)kind].remainNumber += amount;
        PowerUpNumberChanged(kind,amount);
        // Each change is written at once under that kind's key.
        Save(kind);
    }

    //phục vụ hệ thống
    public void MinusPowerUpNumber(PowerUpKind kind,int amount)
    {
        CheckNullPowerUp((int)kind);    
        // No lower bound is applied, so subtracting 1 from a count of 0 stores -1.
        powerUps[(int)kind].remainNumber-= amount;        
        PowerUpNumberChanged(kind,-amount);     
        Save(kind);       
    }

    //hệ thống
    public void Save(PowerUpKind kind)
    {
        // Writes the whole record, including isChoosing, even though every load sets that flag
        // back to false.
        SaveGame.Save<PowerUpInfo>(keys[(int)kind],powerUps[(int)kind]);
    }

    //hệ thống
    public void SaveAll()
    {
        for (int i = 0; i < NUMBER_OF_KIND_POWERUP; i++)
        {
            SaveGame.Save<PowerUpInfo>(keys[i],powerUps[i]);
        }
    }

    /// <summary>
    /// Odin's Button attribute exposes this in the inspector. Only chosen kinds are zeroed, the
    /// others keep their counts, and no PowerUpNumberChanged event is raised.
    /// </summary>
    [Button]
    public void Reset()
    {
        for (int i = 0; i < NUMBER_OF_KIND_POWERUP; i++)
        {
            if(powerUps[i].isChoosing)
            {
                powerUps[i].remainNumber = 0;
            }
        }
        SaveAll();
    }

    /// <summary>
    /// Adds back the single unit OnSceneChanged takes from each chosen kind and clears the choice;
    /// chosen Booters at 2 after entering a level returns to 3. No event is raised.
    /// </summary>
    public void ResetStateToNotChoosing()
    {
        for (int i = 0; i < NUMBER_OF_KIND_POWERUP; i++)
            {
                if(powerUps[i].isChoosing)
                {
                    powerUps[i].remainNumber ++;
                    powerUps[i].isChoosing = false;
                }
            }
        SaveAll();
    }
}
}

namespace Elite.Data
{
  /// <summary>
  /// Plain record saved and loaded whole by SaveGame; the empty constructor leaves every field at
  /// its default.
  /// </summary>
  public class PowerUpInfo
  {
      public string name;
      public string description;
      public int remainNumber;
      public int starToBuy;
      public bool isChoosing;

      public PowerUpInfo(){}

      public PowerUpInfo(string name,string description,int remainnumber,
                         int startobuy,bool ischoosing)
      {
           this.name = name;
           this.description = description;
           remainNumber = remainnumber;
           starToBuy = startobuy;
           isChoosing = ischoosing;
      }
  }   
}
