/*
 * A single AudioSource that plays sound effects. Callers reach it through the static instance and
 * pass one of its public clips to PlayOne. Awake keeps the first instance across scene loads and
 * destroys later copies. Volume is either 0 or 1: it is set from SettingHandler's sound state at
 * Start and afterwards through the SoundChanged event. PlayOneShot lets clips overlap instead of
 * replacing each other.
 */
using Elite.Data;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundBase : MonoBehaviour
{
    public AudioClip Click, Explose, Item, Gochu, StartLevel, vacham, PlaneEnemy, PichUpStar, ExploseBoss, Lose, Dapsao, CompleteMission, WarningBossShip, ChonMode, ButtonSetting, EndBoss;
    private AudioSource audioSource;

    [Header("Sound Alex Dev")]
    public AudioClip upgradeClickStar;
    public AudioClip upgradeClickGem;
    public AudioClip unlockPlane;
    public AudioClip switchPlane;
    public AudioClip openLuckyBox;

    public static SoundBase _instance;

    /// <summary>
    /// Lazy lookup for callers that arrive before any Awake has set _instance.
    /// </summary>
    public static SoundBase instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundBase>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != _instance)
            Destroy(gameObject);

        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        if (!SettingHandler.Instance.GetSoundState())
        {
            audioSource.volume = 0f;
        }
        else
        {
            audioSource.volume = 1f;
        }
        // Subscribes to the static event so later sound toggles update this source's volume.
        SettingHandler.SoundChanged += OnChangeSound;
    }

    private void OnChangeSound(bool OnSound)
    {
        if (OnSound)
        {
            audioSource.volume = 1f;
        }
        else
        {
            audioSource.volume = 0f;
        }
    }

    /// <summary>
    /// Volume here scales only this clip and is multiplied by the source volume, so nothing is
    /// heard while the source is muted.
    /// </summary>
    public void PlayOne(AudioClip clip, float volume = 1f)
    {
        audioSource.PlayOneShot(clip, volume);
    }

    public void Stop()
    {
        audioSource.Stop();
    }

    /// <summary>
    /// Same as PlayOne(Click, 1).
    /// </summary>
    public void ClickActionSound()
    {
        this.audioSource.PlayOneShot(this.Click, 1f);
    }
}
