/*
 * Keeps one persistent background-music player across scenes. It mutes or unmutes from the saved
 * music setting and its change event, and plays looping clips by index.
 */
using UnityEngine;
using Elite.Data;

[RequireComponent(typeof(AudioSource))]
public class MusicBase : MonoBehaviour
{
    public static MusicBase Instance;
    public AudioClip[] music;

    AudioSource audioSource;

    public static MusicBase instance
    {
        get
        {
            if (Instance == null)
            {
                Instance = FindObjectOfType<MusicBase>();

                DontDestroyOnLoad(Instance.gameObject);
            }

            return Instance;
        }
    }

    void Awake()
    {
        // The first instance claims Instance and survives scene loads; a later copy destroys its
        // own GameObject.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != Instance)
        {
            Destroy(gameObject);
        }

        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        bool OnMusic = SettingHandler.Instance.GetMusicState();
        if (OnMusic == false)
        {
            // Muting sets volume to 0 instead of stopping, so the clip keeps playing silently and
            // is heard again at once when music is turned back on.
            audioSource.volume = 0;
        }
        else
        {
            audioSource.volume = 1;
        }

        SettingHandler.MusicChanged += OnChangeMusic;
    }

    private void OnChangeMusic(bool OnMusic)
    {
        if (OnMusic)
            audioSource.volume = 1;
        else
            audioSource.volume = 0;
    }

    public void StopMusic()
    {
        audioSource.Stop();
    }

    public void Play(int music)
    {
        audioSource.Stop();
        audioSource.loop = true;
        audioSource.clip = Instance.music[music];

        audioSource.Play();
    }
}
