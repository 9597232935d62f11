/*
 * Offers an extend-purchase button for the IAPUnit on the same object once its IAPTimeManager
 * raises TimedOut. Awake finds both components and subscribes ShowExtendIAP, disabling itself if
 * anything needed is missing. The button then buys namePackage through the IAPController
 * singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtendIAPUnit : MonoBehaviour {

    public string namePackage;

	public Button		buttonExtendPurchase;
	public GameObject extendObj1;
	public GameObject extendObj2;

	private IAPUnit			_unit;
	private IAPTimeManager	_timer;
	/// <summary>
	/// Set to 1 while subscribed to TimedOut, so the handler is added and removed at most once.
	/// </summary>
	private int				_subCount = 0;
	private bool			_canShow = true;

    public bool CanShow {
        private get { return _canShow; }
        set { _canShow = value; }
    }

    void Awake () {
		_unit = GetComponent<IAPUnit>();
		_timer = GetComponent<IAPTimeManager>();
		if (_unit == null || _timer == null)
        {
            _canShow = false;
			War.Logger.LogWarning("Main IAP Unit | Timer is missing or null, please add to this object: " + gameObject.name);
			enabled = false;
			return;
		}

		if (string.IsNullOrEmpty(namePackage))
		{
			_canShow = false;
			War.Logger.LogWarning("Name package is null or empty to this object: " + gameObject.name);
			enabled = false;
		}

		extendObj1.SetActive (false);
		if (_subCount == 0) {
			_timer.TimedOut += ShowExtendIAP;
			_subCount = 1;
		}
	}

    void Start () {
		buttonExtendPurchase.onClick.AddListener (Purchase);
    }

	void OnDestroy () {
		if (_subCount == 1) {
			_timer.TimedOut -= ShowExtendIAP;
			_subCount = 0;
		}
	}

    public void ShowExtendIAP () {
        if (!_canShow) {
            return;
        }
		// Units with useTimeManager set get nothing; otherwise DismissAll runs on the unit before
		// the button and extend objects appear.
		if (!_unit.useTimeManager) {
			_unit.DismissAll ();

			buttonExtendPurchase.gameObject.SetActive (true);
			extendObj1.SetActive (true);
			if (extendObj2 != null) {
				extendObj2.SetActive (true);
			}		
		}
	}

	void Purchase () {
		// Without a manager on the unit no purchase starts, but the click sound still plays.
		if (_unit.manager) {
			PersistentSingleton<IAPController>.Instance.Purchase (namePackage, _unit.manager.callbackIAP);
		}
		SoundBase.instance.ClickActionSound ();
	}
}
