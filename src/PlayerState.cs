/*
 * Sets the player up at scene start: it plays a random music track and places the wingman spawn
 * point deltaShowOff below the player. In "Choithu" the wingman always spawns. In "Demo" the
 * player is hidden and locked for 20 seconds, then revealed with a wingman. In other scenes a
 * played game is counted and the wingman spawns only if unlocked. A game-state subscription widens
 * the pickup collider after victory, and picked-up items are applied to stars, gems, health or
 * bullet level.
 */
using System;
using System.Collections;
using DG.Tweening;
using Elite.Data;
using Sirenix.OdinInspector;
using ZenveZa;
using ZenveZa.QuickAccess;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerState : APlayerState {
    public GameObject Anim;
    public SpriteRenderer sprite;
    public BoxCollider2D box;
    public CircleCollider2D boxImbibe;
    public GameObject fxItem;
    int musicIndex;
    bool x2_Star = false;
    [SerializeField] float ratiusbase = 2;
    [SerializeField] float ratiusPowerUp = 15;
    [Range (0.5f, 3f)]
    public float deltaShowOff = 2f;
    private void Start () {
        // The integer Random.Range excludes its upper bound, so this picks 1 to Length-1 and never
        // index 0.
        musicIndex = UnityEngine.Random.Range (1, MusicBase.Instance.music.Length);
        MusicBase.Instance.Play (musicIndex);
        _initializePosition = Player.transform.position;
        _initializePosition.y -= deltaShowOff;
        // Sets the inherited itemActiveTime to 15 seconds.
        itemActiveTime = 15f;
        if (SceneManager.GetActiveScene ().name == "Choithu") {
            CheckAvailableWingman (true);
        } else if (SceneManager.GetActiveScene ().name == "Demo") {
            if (Anim) {
                Anim.SetActive (true);
            }
            Player.Attack.LockShot = true;
            Player.Move.LockMove = true;
            sprite.enabled = false;
            if (box) {
                box.enabled = false;
            }
            StartCoroutine (HideAnim ());
        } else {
            PersistentSingleton<AchievementHandler> .Instance.PlusAchievement (AchievementType.TotalPlayedTimes, 1);
            CheckAvailableWingman ();
        }
        // The pickup radius starts at ratiusbase (2 by default); WaitPowerUp raises it later.
        boxImbibe.radius = ratiusbase;
        SubscribeCallback ();
    }
    void OnGameStateChange (GameStateType state) {
        // On Victory, the pickup radius grows after a short wait.
        if (state == GameStateType.Victory && this.gameObject != null) {
            print ("One state");
            StartCoroutine (WaitPowerUp ());
        }
    }

    public override void DestroyCallback () {
        LevelManagerCore.Instance.OnGameStateChange -= OnGameStateChange;
    }

    public override void SubscribeCallback () {
        LevelManagerCore.Instance.OnGameStateChange += OnGameStateChange;
    }

    [Header ("Wingman")]
    public GameObject wingman;

    GameObject _wingmanRef;

    private Vector3 _initializePosition;

    void CheckAvailableWingman (bool force = false) {
        // force skips the unlock check. _wingmanRef is kept so DestroyWingman can remove the
        // instance.
        if (force) {
            _wingmanRef = Instantiate(wingman, _initializePosition, Quaternion.identity);
            return;
        }
        var handler = PersistentSingleton<AirCraftHandler> .Instance;
        if (handler.IsCurrentWingmanUnlocked()) {
            _wingmanRef = Instantiate(wingman, _initializePosition, Quaternion.identity);
        }
    }

    public override void DestroyWingman () {
        if (_wingmanRef != null) {
            Destroy (_wingmanRef);
        }
    }

    /// <summary>
    /// After 20 seconds, this undoes everything the Demo branch of Start disabled and spawns the
    /// wingman.
    /// </summary>
    IEnumerator HideAnim () {
        yield return new WaitForSeconds (20);
        CheckAvailableWingman (true);
        if (Anim) {
            Anim.SetActive (false);
        }
        Player.Attack.LockShot = false;
        Player.Move.LockMove = false;
        sprite.enabled = true;
        if (box) {
            box.enabled = true;
        }
    }

    IEnumerator WaitPowerUp () {
        yield return new WaitForSeconds (1f);
        // One second after victory the radius becomes ratiusPowerUp, 15 by default against a base
        // of 2.
        boxImbibe.radius = ratiusPowerUp;
    }

    /// <summary>
    /// Shows fxItem for half a second.
    /// </summary>
    IEnumerator WaitFxAnItem () {
        fxItem.SetActive (true);
        yield return new WaitForSeconds (0.5f);
        fxItem.SetActive (false);
    }

    public override void PickUpItem (SgkItem item) {
        base.PickUpItem(item);
        SoundBase._instance.PlayOne (SoundBase._instance.PichUpStar, 0.3f);
        if (item.itemType == ItemType.Star) {
            if (x2_Star) {
                Star = Star + item.value * 2;
            } else {
                Star = Star + item.value;
            }
        } else if (item.itemType == ItemType.Gem) {
            Player.State.Gem = Player.State.Gem + item.value;
        } else if (item.itemType == ItemType.PowerUp) {
            // PowerUp value is a percentage of maxHP. For example, value 25 with maxHP 150 gives
            // 37.5, which the int cast truncates to 37.
            Player.Health.CurrentHP += (int) ((item.value / 100f) * (Player.Health.maxHP));
            if (fxItem != null) {
                StartCoroutine (WaitFxAnItem ());
            }
        } else if (item.itemType == ItemType.Weapon) {
            // Weapon items set the bullet level directly rather than adding to it.
            Player.Attack.BulletLevel = item.value;
            if (fxItem != null) {
                StartCoroutine (WaitFxAnItem ());
            }
        }
    }


    public override void PlayFX () {
        // Notifies listeners with argument 1, if any, before flashing fxItem.
        if (onPickUpSpecialItem != null) {
            onPickUpSpecialItem.Invoke (1);
        }
        StartCoroutine (WaitFxAnItem ());
    }

    public override void SetShieldActive (float activeTime = 8) {
    }
}
