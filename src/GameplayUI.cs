/*
 * Runs the in-level HUD. Start chooses the intro text and its timing by scene name ("Demo" or any
 * other), places the skill button from the saved setting and hooks the player's star, HP,
 * bullet-level and special-item events. Update counts down the timed bullet item and shows or
 * hides the skill button according to movement lock. UseSkill starts a once-per-second cooldown
 * that re-enables the button when it runs out. The skill-position setting event is subscribed in
 * Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using ZenveZa;
using QuickAccess = ZenveZa.QuickAccess;
using Elite.Data;
using I2.Loc;

public class GameplayUI : SgkSingleton<GameplayUI>
{
	public Text starText;
	public Text textLevel;
	public Button skillButton;
	public RectTransform skillButtonRectTransform;
	public Image BarHp;
	public Text itemTime;
	public Image itemIcon;
	public  Sprite[] listIcon;
	private float itemCountDownTime;
	public GameObject StartLevel;
	public Image[] RateStar;
	public string[] introdemo;
	public Text introdemo1;
	public Text introdemo2;	
	public GameObject[] ShowStartLevel;
	/// <summary>
	/// Holds a method name that CancelInvoke and InvokeRepeating look up by string, so it must
	/// match the CountDownTimeSkill method exactly.
	/// </summary>
	private string CountDownTime = "CountDownTimeSkill";

	[Header("Special Item")] public GameObject specialItemUI;
	public Text specialItemCount;
	int _counterSpecialItem;
	public Button Bosster;

	[SerializeField] float timeCoolDownSkillMax;
	[SerializeField] float timeCoolDownSkillCur;
	/// <summary>
	/// Skill button local positions: Left uses the first, and any other SkillPosition value uses
	/// the second.
	/// </summary>
	private static Vector3 leftGroupSkillPosition = new Vector3(-280, -250, 0);
	private static Vector3 rightGroupSkillPosition = new Vector3(280, -250, 0);
	public Image timeCountDownItemIcon;

	void Start ()
	{
		// The Demo scene forces mode 0, level 1 and a 20-second cooldown, and its 8.5 s TimeOut
		// outlasts the 2 s + 6 s intro text tweens.
		if (SceneManager.GetActiveScene().name == "Demo") {
			ShowPopUpChoose.modePlay = 0;
			ShowPopUpChoose.openLevel = 1;
			timeCoolDownSkillMax = 20;
			if (ShowStartLevel[1] != null) {
				ShowStartLevel [1].SetActive (true);
			}
			RunTextIntroDemo ();
			if (StartLevel.activeInHierarchy) {
				Invoke ("TimeOut", 8.5f);
			}
		} else {
			if (ShowStartLevel [0] != null) {
				ShowStartLevel [0].SetActive (true);
			}
			if (StartLevel.activeInHierarchy) {
				Invoke ("TimeOut", 2.5f);
			}
		}
		Bosster.gameObject.SetActive (false);
		// UpdateCallback, called last in Start, replaces timeCoolDownSkillMax outside Demo with
		// the value for the current BulletDamage upgrade level.
		timeCoolDownSkillCur = timeCoolDownSkillMax;
		PositionButtonSkill ();
		ShowTextStartLevel ();
		SettingHandler.SkillPositionChanged += ChangePositionButtonSkill;
		UpdateCallback ();
	}

	/// <summary>
	/// Each call adds a new set of anonymous handlers, and none can be removed later because no
	/// reference to them is kept.
	/// </summary>
	public void UpdateCallback ()
	{
		QuickAccess.Player.State.onAddStar += delegate {
			UpdateStar ();
		};
		QuickAccess.Player.Health.onCurrentHPChange += delegate(int hpChange) {
			// The float casts avoid integer division: 30 HP of 120 gives 0.25, not 0.
			BarHp.fillAmount = (float)QuickAccess.Player.Health.CurrentHP / (float)QuickAccess.Player.Health.maxHP;
		};
		QuickAccess.Player.Attack.onBulletLevelChange += delegate(int levelChange) {
			if (QuickAccess.Player.Attack.BulletLevel == 0) {
				itemTime.gameObject.SetActive (false);
				itemIcon.gameObject.SetActive (false);
			} else {
				itemTime.gameObject.SetActive (true);
				itemIcon.gameObject.SetActive (true);
				// listIcon is indexed by bullet level, so it needs an entry for every level
				// reached, up to 4 via UseBosster.
				itemIcon.sprite = listIcon [QuickAccess.Player.Attack.BulletLevel];
				// Every change to a nonzero level restarts the countdown at the full item
				// duration.
				itemCountDownTime = QuickAccess.Player.State.itemActiveTime;
			}
		};
		QuickAccess.Player.State.onPickUpSpecialItem += delegate(int amount) {
			if (specialItemUI && !specialItemUI.activeInHierarchy) specialItemUI.SetActive(true);
			_counterSpecialItem += amount;
			specialItemCount.text = _counterSpecialItem.ToString();
		};
		if (SceneManager.GetActiveScene().name != "Demo") {
			var level = UpgradePlayer.GetIndexLevelOfUpgrade (UpgradeKind.BulletDamage);
			timeCoolDownSkillMax = UpgradeBulletDamageSheet.Get (level).timeCoolDownSkill;
			War.Logger.Log ("Timer cool down skill: " + timeCoolDownSkillMax);
		}
	}

	void OnDestroy ()
	{
		SettingHandler.SkillPositionChanged -= ChangePositionButtonSkill;
	}

	void TimeOut ()
	{
		StartLevel.SetActive (false);
	}

	void ShowTextStartLevel ()
	{
		// The Choithu, EndLess and Boss scenes get no stars and no level label.
		if (SceneManager.GetActiveScene ().name != "Choithu") {
			if (SceneManager.GetActiveScene ().name != "EndLess" && SceneManager.GetActiveScene ().name != "Boss") {
				int packedStars = ClientDataCache.LevelStarCountConst;
				// With 105: RateStar[0] is hidden, the tens digit is 0 so [1] stays on, and the
				// units digit is 5 so [2] is off.
				if (packedStars > 0) {
					RateStar [0].enabled = false;
					RateStar [1].enabled = !(packedStars % 100 >= 10);
					RateStar [2].enabled = packedStars % 10 <= 0;
				}
				// modePlay 0 shows NORMAL, 1 shows HARD, and any other value shows CRAZY.
				if (ShowPopUpChoose.modePlay == 0)
					textLevel.text = ScriptLocalization.name_level + " " + ShowPopUpChoose.openLevel + " - " + ScriptLocalization.name_NORMAL;
				else if (ShowPopUpChoose.modePlay == 1)
					textLevel.text = ScriptLocalization.name_level + " " + ShowPopUpChoose.openLevel + " - " + ScriptLocalization.name_HARD;
				else
					textLevel.text = ScriptLocalization.name_level + " " + ShowPopUpChoose.openLevel + " - " + ScriptLocalization.name_CRAZY;
			}
		}
	}

	void RunTextIntroDemo ()
	{
		introdemo [0] = ScriptLocalization.ingame_introdemo_1;
		introdemo [1] = ScriptLocalization.ingame_introdeomo_2;
		// The second text starts only when the first 2-second tween completes.
		introdemo1.DOText (introdemo [0], 2).OnComplete (delegate {
			introdemo2.DOText (introdemo [1], 6);
		});
	}

	void Update ()
	{
		if (QuickAccess.Player.transform != null) {
			// The countdown pauses while movement is locked. When it drops below zero, BulletLevel
			// is reset to 0, which also stops this branch.
			if (QuickAccess.Player.Attack.BulletLevel != 0 && itemCountDownTime > 0 && !QuickAccess.Player.Move.LockMove) {
				itemCountDownTime -= Time.deltaTime;
				itemTime.text = itemCountDownTime.ToString ("0.0");
				if (itemCountDownTime < 0) {
					QuickAccess.Player.Attack.BulletLevel = 0;
				}
			}
			// This runs only on frames divisible by 10, so the button can lag the lock state by up
			// to 9 frames.
			if(skillButtonRectTransform.gameObject != null && Time.frameCount % 10 == 0){
				skillButtonRectTransform.gameObject.SetActive (!QuickAccess.Player.Move.LockMove);
			}
		}	
	}

	public void UpdateStar ()
	{
		starText.text = QuickAccess.Player.State.Star.ToString ();
	}

	public void UseSkill ()
	{
		if (!QuickAccess.Player.Move.LockMove) {
			QuickAccess.Player.Attack.UseSkill (500);
			skillButton.interactable = false;
			timeCountDownItemIcon.gameObject.SetActive (true);
			timeCoolDownSkillCur = timeCoolDownSkillMax;
			// Cancelling first keeps only one repeating countdown running. The zero delay makes
			// the first tick run at once.
			CancelInvoke (CountDownTime);
			InvokeRepeating (CountDownTime, 0, 1f);
			PersistentSingleton<DailyQuestHandler>.Instance.PlusQuest (1, DailyQuestType.Skills);
			PersistentSingleton<AchievementHandler>.Instance.PlusAchievement (AchievementType.ActiveSkills, 1);
		}
	}

	/// <summary>
	/// With a max of 20, the first tick gives 19 and a fill of 0.95. After 20 decrements the value
	/// is 0, and the next tick re-enables the button. Ticks while movement is locked change
	/// nothing, so the cooldown pauses.
	/// </summary>
	void CountDownTimeSkill ()
	{
		if (timeCoolDownSkillCur > 0) {
			if (QuickAccess.Player.Move != null && !QuickAccess.Player.Move.LockMove) {
				timeCoolDownSkillCur--;
				timeCountDownItemIcon.fillAmount = timeCoolDownSkillCur / timeCoolDownSkillMax;
				skillButton.interactable = false;
			}
		} else {
			skillButton.interactable = true;
			timeCountDownItemIcon.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Aircraft kinds not listed leave the bullet level unchanged, but the booster button is hidden
	/// in every case.
	/// </summary>
	public void UseBosster ()
	{
		switch (AirCraftHandler.GetChoosingAirCraftOnGamePlay ()) {
		case AirCraftKind.F38Lighting:
			QuickAccess.Player.Attack.BulletLevel = 2;
			break;
		case AirCraftKind.GrummanF4FWildcat:
			QuickAccess.Player.Attack.BulletLevel = 2;
			break;
		case AirCraftKind.GrummanF6FHellcat:
			QuickAccess.Player.Attack.BulletLevel = 3;
			break;
		case AirCraftKind.F100:
			QuickAccess.Player.Attack.BulletLevel = 1;
			break;
		case AirCraftKind.Xp55:
			QuickAccess.Player.Attack.BulletLevel = 4;
			break;
		case AirCraftKind.Osprey:
			QuickAccess.Player.Attack.BulletLevel = 4;
			break;
		}
		Bosster.gameObject.SetActive (false);
	}

	/// <summary>
	/// Uses the same position mapping as PositionButtonSkill, applied whenever the settings event
	/// fires.
	/// </summary>
	private void ChangePositionButtonSkill(SkillPosition pos)
	{
		if (pos == SkillPosition.Left)
			skillButtonRectTransform.localPosition = leftGroupSkillPosition;
		else
			skillButtonRectTransform.localPosition = rightGroupSkillPosition;
	}

	private void PositionButtonSkill()
	{
		var pos = PersistentSingleton<SettingHandler>.Instance.GetSkillPosition();
		if (pos == SkillPosition.Left)
			skillButtonRectTransform.localPosition = leftGroupSkillPosition;
		else
			skillButtonRectTransform.localPosition = rightGroupSkillPosition;
	}
}
