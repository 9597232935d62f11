/*
 * Fills in the level's mission goal texts: a health percent to keep and a kill percent to reach.
 * Both are chosen by the current play mode and stored in static fields that other code can read.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class LevelGoal : MonoBehaviour
{
    public Text completeMissionText;
    public Text hpGoalText;
    public Text killedGoalText;

    /// <summary>
    /// These are static, so every instance shares the values of the last UpdateText call.
    /// </summary>
    public static float HpPercent = .5f;
    public static float KilledPercent = .8f;

    private void OnEnable()
    {
        UpdateText();
    }
    
    public void UpdateText()
    {
        // For example, mode 1 gives 70 and 90 in the texts. Any mode other than 0–2 keeps whatever
        // values were set before.
        switch (ShowPopUpChoose.modePlay)
        {
            case 0:
                HpPercent = .5f;
                KilledPercent = .8f;
                break;
            case 1:
                HpPercent = .7f;
                KilledPercent = .9f;
                break;
            case 2:
                HpPercent = .8f;
                KilledPercent = .95f;
                break;
        }
        
        
        completeMissionText.text = ScriptLocalization.ingame_name_missioncomplete;
        hpGoalText.text = string.Format(ScriptLocalization.ingame_name_80hpremail, Mathf.RoundToInt(HpPercent*100));
        killedGoalText.text = string.Format(ScriptLocalization.ingame_name_destroy95enemy, Mathf.RoundToInt(KilledPercent * 100));
    }
}
