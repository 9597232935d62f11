/*
 * Connects the settings panel's widgets to the SettingHandler singleton, which holds the stored
 * values. On Start, OpenPanelSettings reads sensitivity, music, sound, control type and skill
 * position and refreshes every widget. Each button handler writes one change to SettingHandler and
 * then reads the state back to redraw, so the visuals follow the stored value rather than a local
 * copy. Each time the panel is enabled it marks the current language and hides the language popup.
 * Tweens use SetUpdate(true), so they run on unscaled time and still play when Time.timeScale is
 * 0.
 */
using DG.Tweening;
using Elite.Data;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace NewUI_1
{
    public class SettingsManager : MonoBehaviour
    {
        /// <summary>
        /// Child popup for choosing a language; it is hidden again every time this panel is
        /// enabled.
        /// </summary>
        public GameObject PopUpSettingLanguage;

        public LanguageSource mSource;
        /// <summary>
        /// One marker per language, in the same order as the languages in mSource, because the loop
        /// matches array position to language index.
        /// </summary>
        public Transform[] imgLanguage;
        public int indexSensivity;
        public Slider slideSensivity;
        public Image imgButtonMusic;
        public Sprite sprMusicOn;
        public Sprite sprMusicOff;
        public Image imgButtonSound;
        public Sprite sprSoundOn;
        public Sprite sprSoundOff;
        public RectTransform lineSwitchCtrl;
        public GameObject imgCtrlDirective;
        public GameObject imgCtrlRelative;
        public GameObject imgLayoutLeft;
        public GameObject imgLayoutRight;

        private void OnEnable()
        {
            SetImgLanguage();
            PopUpSettingLanguage.SetActive(false);
        }

        public void SetImgLanguage()
        {
            // Looks up where the current language sits in mSource's list, and that index selects
            // the marker.
            int indexLanguages = mSource.GetLanguageIndex(LocalizationManager.CurrentLanguage, true, true);
            for (int i = 0; i < imgLanguage.Length; i++)
            {
                // Exactly one marker is shown when the index is in range; an index outside
                // 0..Length-1 hides them all.
                imgLanguage[i].gameObject.SetActive(i == indexLanguages);
            }
        }

        private void Start()
        {
            OpenPanelSettings();
        }

        public void OpenPanelSettings()
        {
            indexSensivity = SettingHandler.Instance.GetSensivity();
            // Puts the stored sensitivity on the slider so it opens at the saved step.
            slideSensivity.value = indexSensivity;
            ChangeStateMusic();
            ChangeStateSound();
            ChangeStateControl(SettingHandler.Instance.GetControlType());
            ChangeStateLayout(SettingHandler.Instance.GetSkillPosition());
        }

        public void DropHandleSensivity()
        {
            // Snaps the dragged value to a whole step, for example a slider at 3.6 stores 4.
            indexSensivity = Mathf.RoundToInt(slideSensivity.value);
            SettingHandler.Instance.ChangeSensivity(indexSensivity);
            // Slides the handle onto the rounded value over 0.12 seconds, so the snap is visible
            // rather than a jump.
            slideSensivity.DOValue(indexSensivity, 0.12f).SetUpdate(true);
        }

        public void SwitchMusic()
        {
            // Toggles first and then redraws from the handler, so the sprite always matches the
            // stored music state.
            SettingHandler.Instance.ChangeMusicSetting();
            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
            ChangeStateMusic();
        }

        private void ChangeStateMusic()
        {
            if (!SettingHandler.Instance.GetMusicState())
            {
                imgButtonMusic.sprite = sprMusicOff;
            }
            else
            {
                imgButtonMusic.sprite = sprMusicOn;
            }
        }

        public void SwitchSound()
        {
            SettingHandler.Instance.ChangeSoundSetting();
            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
            ChangeStateSound();
        }

        private void ChangeStateSound()
        {
            if (!SettingHandler.Instance.GetSoundState())
            {
                imgButtonSound.sprite = sprSoundOff;
            }
            else
            {
                imgButtonSound.sprite = sprSoundOn;
            }
        }

        /// <summary>
        /// Only plays the click; closing the panel itself is left to whatever else the button
        /// triggers.
        /// </summary>
        public void SoundClose()
        {
            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
        }

        public void SwitchControl(int controlType)
        {
            // The int comes from a button; any value other than Direct's is treated as a request
            // for Relative.
            if (controlType.Equals((int)ControlType.Direct))
            {
                // Only a real change is stored and redrawn, so pressing the option already
                // selected just plays the sound.
                if (SettingHandler.Instance.GetControlType() == ControlType.Relative)
                {
                    SettingHandler.Instance.ChangeControlType(ControlType.Direct);
                    ChangeStateControl(ControlType.Direct);
                }
            }
            else
            {
                if (SettingHandler.Instance.GetControlType() == ControlType.Direct)
                {
                    SettingHandler.Instance.ChangeControlType(ControlType.Relative);
                    ChangeStateControl(ControlType.Relative);
                }
            }
            SoundBase._instance.PlayOne(SoundBase._instance.ButtonSetting, 1);
        }

        private void ChangeStateControl(ControlType _controlType)
        {
            if (_controlType == ControlType.Direct)
            {
                // Rotates the switch line to 0 degrees for Direct and to -95 degrees on z for
                // Relative, over 0.04 seconds.
                lineSwitchCtrl.DORotate(new Vector3(0, 0, 0), 0.04f).SetUpdate(true);
                imgCtrlDirective.SetActive(true);
                imgCtrlRelative.SetActive(false);
            }
            else if (_controlType == ControlType.Relative)
            {
                lineSwitchCtrl.DORotate(new Vector3(0, 0, -95), 0.04f).SetUpdate(true);
                imgCtrlDirective.SetActive(false);
                imgCtrlRelative.SetActive(true);
            }
        }

        public void SwitchLayout()
        {
            // Flips between the two positions; any value other than Left becomes Left.
            if (SettingHandler.Instance.GetSkillPosition() == SkillPosition.Left)
            {
                SettingHandler.Instance.ChangeSkillPosition(SkillPosition.Right);
            }
            else
            {
                SettingHandler.Instance.ChangeSkillPosition(SkillPosition.Left);
            }
            ChangeStateLayout(SettingHandler.Instance.GetSkillPosition());
        }

        private void ChangeStateLayout(SkillPosition _skillPosition)
        {
            // Any position other than Left shows the right-hand layout image.
            if (_skillPosition == SkillPosition.Left)
            {
                imgLayoutLeft.SetActive(true);
                imgLayoutRight.SetActive(false);
            }
            else
            {
                imgLayoutLeft.SetActive(false);
                imgLayoutRight.SetActive(true);
            }
        }
    }
}
