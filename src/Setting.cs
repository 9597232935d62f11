/*
 * A sound and music toggle panel that works directly on AudioSource volumes instead of
 * SettingHandler and saves them to the PlayerPrefs keys "Sound" and "Music". The active state of
 * each "off" marker object serves as the toggle's state. Showing the marker mutes the source
 * (volume 0), and hiding it restores volume 1. Because the value saved is read back from the
 * source, it is always 0 or 1.
 */
using NewUI_1;
using UnityEngine;

public class Setting : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        // The markers are synced only on the object named "Setting"; other copies keep the state
        // they were created with.
        if (gameObject.name == "Setting")
        {
            // Only a volume of exactly 0 counts as off; any other volume shows as on.
            if (SoundBase._instance.GetComponent<AudioSource>().volume == 0)
            {
                transform.Find("Image/Sound/SoundOff").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Image/Sound/SoundOff").gameObject.SetActive(false);
            }

            // The music source is found by scene object name, so it depends on an object called
            // "Music" existing.
            if (GameObject.Find("Music").GetComponent<AudioSource>().volume == 0)
            {
                transform.Find("Image/Music/MusicOff").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Image/Music/MusicOff").gameObject.SetActive(false);
            }
        }
    }

    public void SoundOff(GameObject Off)
    {
        // An inactive marker means sound was on, so this press mutes it.
        if (!Off.activeSelf == true)
        {
            SoundBase._instance.GetComponent<AudioSource>().volume = 0;
            Off.SetActive(true);
        }
        else
        {
            SoundBase._instance.GetComponent<AudioSource>().volume = 1;
            Off.SetActive(false);
        }

        PlayerPrefs.SetFloat("Sound", SoundBase._instance.GetComponent<AudioSource>().volume);
        PlayerPrefs.Save();
    }

    public void MusicOff(GameObject Off)
    {
        if (!Off.activeSelf == true)
        {
            GameObject.Find("Music").GetComponent<AudioSource>().volume = 0;
            Off.SetActive(true);
        }
        else
        {
            GameObject.Find("Music").GetComponent<AudioSource>().volume = 1;
            Off.SetActive(false);
        }

        PlayerPrefs.SetFloat("Music", GameObject.Find("Music").GetComponent<AudioSource>().volume);
        PlayerPrefs.Save();
    }
}
