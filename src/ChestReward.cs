/*
 * Each time the chest panel is enabled, shows the reward row at a saved index in
 * StarChestRewardSheet, then advances and saves that index. Claim adds the shown stars, gems and
 * modules to the player's totals and goes back.
 */
using BayatGames.SaveGamePro;

using UnityEngine;
using UnityEngine.UI;

public class ChestReward : MonoBehaviour
{
    public Text numberStar;
    public Text numberGem;
    public Text numberModule;
    private int _currentIndexReward;

    private int _numStar;
    private int _numGem;
    private int _numModule;
    

    #region LIFECYCLE
    private void OnEnable()
    {
        // With no saved key, the index keeps its field value, which is 0 on the first enable.
        if (SaveGame.Exists("ChestIndexKey"))
        {
            _currentIndexReward = AntiCheat.GetInt("ChestIndexKey");
        }
        
        // All three amounts come from the same row, for example row 0 on the first opening.
        _numStar = StarChestRewardSheet.Get(_currentIndexReward).goldNumber;
        _numGem = StarChestRewardSheet.Get(_currentIndexReward).gem;
        _numModule = StarChestRewardSheet.Get(_currentIndexReward).module;

        numberStar.text = _numStar.ToString();
        numberGem.text = _numGem.ToString();
        numberModule.text = _numModule.ToString();

        // The index advances when the panel is shown, not when the reward is claimed, so reopening
        // moves to the next row.
        _currentIndexReward++;

        AntiCheat.SetInt("ChestIndexKey", _currentIndexReward);
    }
    #endregion
    
    #region Button Action
    public void Claim()
    {
        Elite.Data.GameUnit.Instance.AddStar(_numStar);
        Elite.Data.GameUnit.Instance.AddGem(_numGem);
        Elite.Data.GameUnit.Instance.AddModule(_numModule);

        ZUIManager.Instance.Back();
        SoundBase.instance.ClickActionSound();
    }
    #endregion
}
