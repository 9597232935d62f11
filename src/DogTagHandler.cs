/*
 * Keeps a saved count of dog tags that goes up by one every numberSecondGainingOneDogTag seconds
 * while it is below MAX_DOGTAG_TO_GAINING, both during play and for time spent away. On pause,
 * quit or destroy below the cap it saves the current time under KEY_GAIN_DOG_TAG. On start and
 * resume, AddDogTagInBackground reads that time back and credits the whole intervals that have
 * passed. Every change is saved through SaveDogTag, and changes are announced through the static
 * OnDogTagChangedSuccess and OnDogTagChangedFailed actions.
 */
using System;
using System.Globalization;
using BayatGames.SaveGamePro;
using Sirenix.OdinInspector;
using ZenveZa;
using UnityEngine;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class DogTagHandler : PersistentSingleton<DogTagHandler>
{
    public const int MAX_DOGTAG_TO_GAINING = 100;
    public const string KEY_LOAD_DOG_TAG = "KeyDogTag";
    public const string KEY_GAIN_DOG_TAG = "LastTimeGaining";
    
    public int NumberOfDogTag { get; private set; }
    public int DogTagPerPlayCampaign { get; } = 5;
    public int DogTagPerPlayEndless { get; } = 5;
    public int DogTagPerPlayIntercept { get; } = 5;
    
    [Range(100, 500)]
    [SerializeField] private int _starterInitialDogTag = 250;
    
    [Range(10, 300)] public int numberSecondGainingOneDogTag = 180;

    private float _timer;

    public static Action<int> OnDogTagChangedSuccess;
    public static Action OnDogTagChangedFailed;

    protected override void Awake()
    {
        base.Awake();
        // Loads the stored count, or _starterInitialDogTag (250 by default) when nothing is stored
        // yet.
        NumberOfDogTag = AntiCheat.GetInt(KEY_LOAD_DOG_TAG, _starterInitialDogTag);
    }

    private void Start()
    {
        if (NumberOfDogTag < MAX_DOGTAG_TO_GAINING)
        {
            // This raise to the cap is guarded by the RecoveryDogtagFixer key, so it runs once;
            // after the key exists, later loads below 100 keep their value.
            if (!SaveGame.Exists("RecoveryDogtagFixer"))
            {
                NumberOfDogTag = MAX_DOGTAG_TO_GAINING;
                SaveDogTag();
                SaveGame.Save<int>("RecoveryDogtagFixer", 1);
            }
            
            AddDogTagInBackground();
        }
    }

    private void OnDestroy()
    {
        if (NumberOfDogTag < MAX_DOGTAG_TO_GAINING)
        {
            SaveGame.Save<string>(KEY_GAIN_DOG_TAG, DateTime.Now.ToString("O"));
        }

        SaveDogTag();
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (NumberOfDogTag < MAX_DOGTAG_TO_GAINING)
            {
                SaveGame.Save<string>(KEY_GAIN_DOG_TAG, DateTime.Now.ToString("O"));
            }

            SaveDogTag();
        }
        else
        {
            AddDogTagInBackground();
        }
    }

    private void OnApplicationQuit()
    {
        if (NumberOfDogTag < MAX_DOGTAG_TO_GAINING)
        {
            SaveGame.Save<string>(KEY_GAIN_DOG_TAG, DateTime.Now.ToString("O"));
        }

        SaveDogTag();
    }

    private void Update()
    {
        if (NumberOfDogTag < MAX_DOGTAG_TO_GAINING)
        {
            _timer += Time.deltaTime;

            // With the default of 180, one tag is added after three minutes of play; the timer
            // goes back to zero, so any time past the interval is dropped.
            if (_timer >= numberSecondGainingOneDogTag)
            {
                NumberOfDogTag++;
                SaveDogTag();

                // Reaching the cap removes the timestamp, so a later resume credits nothing.
                if (NumberOfDogTag == MAX_DOGTAG_TO_GAINING && SaveGame.Exists(KEY_GAIN_DOG_TAG))
                {
                    SaveGame.Delete(KEY_GAIN_DOG_TAG);
                }

                _timer = 0;
                OnDogTagChangedSuccess?.Invoke(1);
            }
        }
    }

    private void AddDogTagInBackground()
    {
        if (SaveGame.Exists(KEY_GAIN_DOG_TAG))
        {
            string lastDateTimeString = SaveGame.Load<string>(KEY_GAIN_DOG_TAG);
            print(lastDateTimeString);
            if (!string.IsNullOrEmpty(lastDateTimeString))
            {
                DateTime lastDateTime = DateTime.ParseExact(lastDateTimeString, "O", CultureInfo.InvariantCulture);
                // Fractional seconds are cut off; a clock set backwards gives zero or less, and
                // nothing is credited.
                int numberSecond = (int) (DateTime.Now - lastDateTime).TotalSeconds;
                if (numberSecond > 0)
                {
                    // Integer division drops the remainder: 600 seconds at 180 per tag gives 3
                    // tags, and the leftover 60 seconds are lost because the timestamp is reset to
                    // now.
                    int amountDogtag = numberSecond / numberSecondGainingOneDogTag;
                    print("Amount dogtag in background to add: " + amountDogtag);
                    NumberOfDogTag += amountDogtag;

                    // Clamped only when the total goes over the cap; the timestamp is moved to
                    // now otherwise, so the next call does not credit the same interval again.
                    if (NumberOfDogTag > MAX_DOGTAG_TO_GAINING)
                    {
                        NumberOfDogTag = MAX_DOGTAG_TO_GAINING;
                        SaveGame.Delete(KEY_GAIN_DOG_TAG);
                    }
                    else
                    {
                        SaveGame.Save<string>(KEY_GAIN_DOG_TAG, DateTime.Now.ToString("O"));
                    }

                    SaveDogTag();
                }
            }
        }
    }

    [Button]
    public void AddDogTag(int amount)
    {
        // There is no clamp here, so grants can lift the count above 100; at or above the cap the
        // timestamp is removed so no time away is credited.
        NumberOfDogTag += amount;
        if (NumberOfDogTag >= MAX_DOGTAG_TO_GAINING && SaveGame.Exists(KEY_GAIN_DOG_TAG))
        {
            SaveGame.Delete(KEY_GAIN_DOG_TAG);
        }

        OnDogTagChangedSuccess?.Invoke(amount);
        SaveDogTag();
    }

    public void SetDogTag(int value)
    {
        // Negative values are ignored, and no change event is raised in either case.
        if (value < 0)
        {
            return;
        }

        NumberOfDogTag = value;
        SaveDogTag();
    }

    [Button]
    public void MinusDogTag(int amount)
    {
        // Tags are spent only when enough exist, and listeners receive the positive amount spent;
        // on failure the count stays the same.
        if (NumberOfDogTag >= amount)
        {
            NumberOfDogTag -= amount;
            OnDogTagChangedSuccess?.Invoke(amount);
            SaveDogTag();
        }
        else
        {
            OnDogTagChangedFailed?.Invoke();
        }
    }

    public bool DogTagAvailableForPlay(int threshold = 5)
    {
        return NumberOfDogTag >= threshold;
    }

    public void SaveDogTag()
    {
        AntiCheat.SetInt(KEY_LOAD_DOG_TAG, NumberOfDogTag);
    }

    [Button()]
    public void ResetDogTag()
    {
        NumberOfDogTag = MAX_DOGTAG_TO_GAINING;
        SaveDogTag();
    }
}
