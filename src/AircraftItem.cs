/*
 * Drives one entry in the plane selection list. Locked planes show a buy-by-craft or buy-by-gem
 * button and a grey background, while unlocked ones show a use button. Selecting an entry
 * deselects the previously chosen kind through StepBarSelectPlane's item list, scrolls to it,
 * records the choice in AirCraftHandler and plays the Active animation. SetUse moves the "used"
 * state from the old entry to this one and stores the kind in ClientDataCache.KeySavePlane. Both
 * buy paths end in UnlockPlane, which updates the handler, swaps the buttons and refreshes the
 * step bar and wingman status.
 */
using Coffee.UIExtensions;
using Elite.Data;
using I2.Loc;
using NewUI;
using ZenveZa;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Animator))]
public class AircraftItem : MonoBehaviour
{
	private Animator _anim;

	private Button _selfButton;
	
	public AirCraftKind kind;

	public UIEffect effect;

	public Button buttonSetUse;
	private Text _useText;

	public Button buttonBuyGem;
	public Text priceGem;
	
	public Button buttonBuyCraft;
	public Text priceCraft;

	private AirCraftInfo _aircraft;

	private bool _isSelected;

	private bool _isComingSoon;

	private int _craftCollected;
	
	[Header("Background")]
	public Image background;
	public Sprite backgroundGray;
	public Sprite backgroundNormal;

    #region LIFECYLE
    private void Awake()
    {
	    _anim = GetComponent<Animator>();
	    _selfButton = GetComponent<Button>();

	    // Extract from button
	    _useText = buttonSetUse.GetComponentInChildren<Text>();

	    // Cached once here; Start, the selection logic and the buy handlers all read prices and
	    // the unlocked flag from this record.
	    _aircraft = PersistentSingleton<AirCraftHandler>.Instance.GetAirCraft(kind);
    }

    private void Start()
    {
	    // Not yet unlocked
	    if (!_aircraft.isUnlocked)
	    {
		    buttonSetUse.gameObject.SetActive(false);
		    
		    // Have plane craft
		    if (_aircraft.craftToBuy > 0)
		    {
			    // A positive craftToBuy means the plane is bought with collected crafts; otherwise
			    // the gem price is shown.
			    buttonBuyCraft.gameObject.SetActive(true);
			    
			    _craftCollected = PersistentSingleton<AirCraftHandler>.Instance.GetCurrentPlaneCraft(kind);

			    // Shown as collected over required, for example "4/10" for 4 of 10 crafts.
			    priceCraft.text = $"{_craftCollected}/{_aircraft.craftToBuy}";
		    }
		    else // only gem
		    {
			    buttonBuyGem.gameObject.SetActive(true);
			    
			    priceGem.text = _aircraft.gemToBuy.ToString();
		    }

		    // A "Coming Soon" placeholder keeps its buy button visible but not clickable.
		    _isComingSoon = _aircraft.name.Equals("Coming Soon");

		    if (_isComingSoon)
		    {
			    buttonBuyGem.interactable = false;
			    buttonBuyCraft.interactable = false;
		    }

		    background.sprite = backgroundGray;
	    }
	    else if (effect)
	    {
		    // An unlocked plane loses the grey effect and gets the normal background; an item with
		    // no effect assigned skips both.
		    effect.enabled = false;
		    background.sprite = backgroundNormal;
	    }

	    // Listeners are attached in Start, after Awake has found the button components.
	    _selfButton.onClick.AddListener(delegate
	    {
		    // Flag (notice some bugs)
		    SetSelected();
	    });
	    
	    buttonSetUse.onClick.AddListener(SetUse);
	    buttonBuyGem.onClick.AddListener(ActiveBuyPlaneByGem);
	    buttonBuyCraft.onClick.AddListener(ActiveBuyPlaneByCraft);
    }
    #endregion

    public void SetSelected(bool force = false)
    {
	    // Without force, a second select on an already selected item is ignored; force lets it run
	    // the whole path again.
	    if (!force && _isSelected) return;

	    var prev = PersistentSingleton<AirCraftHandler>.Instance.GetChoosingAirCraft();

	    if (prev != kind)
	    {
		    War.Logger.Log("Previous kind: " + prev);
		    // Treats listAircraftItem as ordered so that index equals the kind's value; the forced
		    // deselect replays the Inactive animation whatever that item's flag is.
		    StepBarSelectPlane.Instance.listAircraftItem[(int) prev].SetUnSelected(true);
		    SoundBase._instance.PlayOne(SoundBase._instance.Click);
	    }
	    
	    StepBarSelectPlane.Instance.ScrollTo(transform.localPosition.y);
	    
	    // Flag
	    PersistentSingleton<AirCraftHandler>.Instance.ChooseAirCraft(kind);

	    if (_aircraft.isUnlocked)
	    {
		    // Only active button use we hasn't not yet use it
		    var interactable = (int)kind != ClientDataCache.KeySavePlane;
		    
		    // The use button is clickable only when this kind is not the plane already saved as in
		    // use.
		    buttonSetUse.interactable = interactable;

		    if (interactable)
		    {
			    _useText.text = ScriptLocalization.use;
		    }
		    else
		    {
			    _useText.text = ScriptLocalization.used;
		    }
	    }
	    else
	    {
		    // Only plane have craft cost
		    if (_aircraft.craftToBuy > 0 && _craftCollected != PersistentSingleton<AirCraftHandler>.Instance.GetCurrentPlaneCraft(kind))
		    {
			    // The craft counter is refreshed only when the handler's count differs from the
			    // one shown, which covers crafts gained since Start.
			    _craftCollected = PersistentSingleton<AirCraftHandler>.Instance.GetCurrentPlaneCraft(kind);
			    
			    priceCraft.text = $"{_craftCollected}/{_aircraft.craftToBuy}";
		    }
	    }
	    
	    _isSelected = true;

	    // The opposite trigger is reset first so that a pending Inactive cannot fire after Active.
	    _anim.ResetTrigger("Inactive");
	    _anim.SetTrigger("Active");

	    StepBarSelectPlane.Instance.OpenPlane((int)kind);
		
		// Moves the entry to the end of its parent's children so it draws above its siblings.
		transform.SetAsLastSibling();
    }

    public void SetUnSelected(bool force = false)
    {
	    if (!force && !_isSelected) return;
	    
	    _isSelected = false;
	    
	    _anim.ResetTrigger("Active");
	    _anim.SetTrigger("Inactive");
    }

    public void SetUse()
    {
	    // if is current using
	    if (StepBarSelectPlane.Instance.ValueIdPlane == (int)kind) return;
	    
	    // Set old not use
	    StepBarSelectPlane.Instance.listAircraftItem[StepBarSelectPlane.Instance.ValueIdPlane].SetNotUse();

	    // The old entry is found by ValueIdPlane before it is overwritten, so that value must be a
	    // valid index into listAircraftItem.
	    StepBarSelectPlane.Instance.ValueIdPlane = (int)kind;

	    ClientDataCache.KeySavePlane = (int)kind;

	    buttonSetUse.interactable = false;
	    _useText.text = ScriptLocalization.used;

	    SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    public void SetNotUse()
    {
	    buttonSetUse.interactable = true;
	    _useText.text = ScriptLocalization.use;
    }
    
    public void ActiveBuyPlaneByGem()
    {
        // Same as GemNumber being at least gemToBuy; with 100 gems and a price of 100 the purchase
        // goes through and leaves 0.
        if (GameUnit.Instance.GemNumber - _aircraft.gemToBuy >= 0)
        {
            GameUnit.Instance.MinusGem(_aircraft.gemToBuy);
            UnlockPlane();
        }
        else
        {
	        // On too few gems nothing is spent; a popup opens instead.
	        UpgradeSystem.Instance.ActivePopUpNotEnoughMoney(1);
        }

        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }
    
    public void ActiveBuyPlaneByCraft()
    {
        // UnlockPlane runs only from the callback passed to MinusPlaneCraft, so whether the plane
        // unlocks depends on that method invoking it.
        PersistentSingleton<AirCraftHandler>.Instance.MinusPlaneCraft(kind, _aircraft.craftToBuy, () => { UnlockPlane(); });

        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    private void UnlockPlane()
    {
	    PersistentSingleton<AirCraftHandler>.Instance.UnlockAirCraft(kind);
        
        if (effect)
        {
	        effect.enabled = false;
	        background.sprite = backgroundNormal;
        }
	        
        buttonBuyGem.gameObject.SetActive(false);
        buttonBuyCraft.gameObject.SetActive(false);
        buttonSetUse.gameObject.SetActive(true);

	    _useText.text = ScriptLocalization.use;
	    
	    // The step bar is refreshed after the buttons are swapped, so its board and plane state
	    // reflect the new unlock.
	    StepBarSelectPlane.Instance.UpdateBoardPlane();
	    StepBarSelectPlane.Instance.ChangeStatePlaneUI((int)kind);
	    
	    // Unlocking these two kinds also sets the starter pack flags in the client cache.
	    if (kind == AirCraftKind.GrummanF4FWildcat)
	    {
		    ClientDataCache.CheckButtonStarterPack = 1;
		    ClientDataCache.CheckBuyStarterPack = 1;
	    }
	    else if (kind == AirCraftKind.GrummanF6FHellcat)
	    {
		    ClientDataCache.CheckButtonSupperStarterPack = 1;
		    ClientDataCache.CheckBuyStarterPack = 1;
	    }
		
	    UpgradeSystem.Instance.ButtonWingmanStatus((int) kind, true);
	    
	    FirebaseLogger.LogButtonClick("Menu", "Buy_Plane_From_UI_Upgrade");
    }


}
