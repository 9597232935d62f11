/*
 * Runs the backup screen shown after the player's plane is lost. Start marks the currently chosen
 * aircraft slot as dead, disables the call button when dog tags fall short, and auto-picks a
 * replacement. CallingBackup spends the campaign dog tag cost, stores the pick as both the chosen
 * and the saved plane, and spawns it. The items array is indexed by aircraft kind value.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CallForBackup : MonoBehaviour
{
    public AircraftBackupItem[] items;

    private int _itemLength;

    private int _itemDead;

    private int _currentItem;

    public Button backupButton;

    public Text currentDogtag;

    #region LIFECYCLE
    // Start is called before the first frame update
    void Start()
    {
        // The chosen kind's integer value is used directly as an index into items, so items must
        // be ordered by kind.
        _itemDead = (int)PersistentSingleton<Elite.Data.AirCraftHandler>.Instance.GetChoosingAirCraft();
        _itemLength = items.Length;
        
        // set player is dead
        items[_itemDead].Dead();
        
        // The dog tag check runs before the auto-pick, and either one can disable the backup
        // button.
        CheckDogtag();
        AutoPick();
    }
    #endregion

    private void AutoPick()
    {
        // from above to lower
        var index = -1;
        // Scans from the highest index down: with 5 items, the dead one at 4 and item 3 locked,
        // item 2 is picked if it is unlocked.
        for (int i = _itemLength - 1; i >= 0; i--)
        {
            if (i == _itemDead) continue;
            
            var item = items[i];
            if (!item.IsLocked)
            {
                index = i;
                break;
            }
        }

        // if we still have plane unlocked like us
        if (index >= 0)
        {
            // Only a plane that is neither the dead one nor locked gets here.
            items[index].SetSelected();
            _currentItem = index;
        }
        else
        {
            // Disable button
            backupButton.interactable = false;
            
            // Is selected bound nothing ti show
            items[_itemDead].SetBoundSelected();
        }
    }

    private void CheckDogtag()
    {
        // Asks whether 5 dog tags are available; if not, the current count is shown and calling
        // backup is blocked.
        if (!PersistentSingleton<DogTagHandler>.Instance.DogTagAvailableForPlay(5))
        {
            currentDogtag.text = string.Format(I2.Loc.ScriptLocalization.current_have, PersistentSingleton<DogTagHandler>.Instance.NumberOfDogTag);
            currentDogtag.gameObject.SetActive(true);
            backupButton.interactable = false;
        }
    }

    public void CallingBackup()
    {
        // Only in campaign
        PersistentSingleton<DogTagHandler>.Instance.MinusDogTag(PersistentSingleton<DogTagHandler>.Instance
            .DogTagPerPlayCampaign);
        
        // The same index is written to the popup's static player, the handler's chosen kind and
        // the saved plane key.
        ShowPopUpChoose.curPlayer = _currentItem;
        PersistentSingleton<Elite.Data.AirCraftHandler>.Instance.ChooseAirCraft((Elite.Data.AirCraftKind)_currentItem);
        ClientDataCache.KeySavePlane = _currentItem;

        // If respawn position is exist
        SpawnPlayer respawn = GameObject.FindWithTag("Respawn").GetComponent<SpawnPlayer>();
        // Spawns only when the object tagged Respawn carries a SpawnPlayer component.
        if (respawn)
        {
            respawn.Spawn(_currentItem);
        }
        
        SoundBase.instance?.ClickActionSound();
    }

    public void TakeAction(int index)
    {
        // Tapping the current item again changes nothing.
        if (_currentItem == index) return;
        
        // Only the previous item is deselected here; nothing in this method selects the new one.
        items[_currentItem].SetUnSelected();
        _currentItem = index;
    }
}
