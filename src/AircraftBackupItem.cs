/*
 * Holds one aircraft slot in the backup picker; on Awake it reads from the aircraft handler
 * whether that kind is unlocked, and Start shows it as locked if not. Dead and Lock both show a
 * status label, switch on the two UIEffect components and make the button non-interactable.
 * SetSelected and SetUnSelected show and hide the label and highlight, guarded by a private flag
 * so that repeated calls change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class AircraftBackupItem : MonoBehaviour
{
    public Elite.Data.AirCraftKind kind;
    public Text statusText;
    public GameObject selected;

    [Header("Effect")]
    public Coffee.UIExtensions.UIEffect effectItem;
    public Coffee.UIExtensions.UIEffect effectAircaft;
    
    private Button _self;

    private bool _isSelected = false;
    public bool IsLocked { get; private set; }

    #region LIFECYCLE
    private void Awake()
    {
        _self = GetComponent<Button>();

        var aircraft = PersistentSingleton<Elite.Data.AirCraftHandler>.Instance.GetAirCraft(kind);
        // Computed in Awake rather than Start so that other components reading IsLocked from their
        // own Start already see the value.
        IsLocked = !aircraft.isUnlocked;
    }

    private void Start()
    {
        if (IsLocked)
        {
            Lock();
        }
    }
    #endregion
    
    // setting button logic when it's dead
    public void Dead()
    {
        statusText.text = I2.Loc.ScriptLocalization.dead;
        statusText.gameObject.SetActive(true);
        
        effectItem.enabled = true;
        effectAircaft.enabled = true;
        // Locking
        _self.interactable = false;
    }

    // setting button logic when it's pressed
    public void SetSelected()
    {
        if (!_isSelected)
        {
            statusText.text = I2.Loc.ScriptLocalization.selected;
            statusText.gameObject.SetActive(true);
            selected.SetActive(true);
            
            _isSelected = true;
        }

        // The click sound plays on every call, even when the item was already selected.
        SoundBase.instance?.ClickActionSound();
    }

    public void SetBoundSelected()
    {
        // Shows only the highlight and leaves _isSelected false, so a later SetUnSelected does not
        // hide it.
        selected.SetActive(true);
    }
    
    public void SetUnSelected()
    {
        // Which one lost
        if (_isSelected)
        {
            statusText.gameObject.SetActive(false);
            selected.SetActive(false);

            _isSelected = false;
        }
    }

    private void Lock()
    {
        statusText.text = I2.Loc.ScriptLocalization.locked;
        statusText.gameObject.SetActive(true);
        
        effectItem.enabled = true;
        effectAircaft.enabled = true;
        // Locking
        _self.interactable = false;
    }
}
