/*
 * On Start, builds an UpgradePlayer for the Wingman upgrade kind and, in the "Choithu" or "Demo"
 * scenes, reads its maximum upgrade level minus one.
 */
using Elite.Data;
using UnityEngine;
using ZenveZa;
using UnityEngine.SceneManagement;

public class Wingman : SgkWingman
{
    void Start ()
    {
        string sceneName = SceneManager.GetActiveScene ().name;
        var upgradePlayer = new UpgradePlayer(UpgradeKind.Wingman);
        if (sceneName == "Choithu") {
            var wingManLevel = upgradePlayer.MaxUpgrade - 1;
        }
        if (sceneName == "Demo") {
            var wingManLevel = upgradePlayer.MaxUpgrade - 1;
        }
    }
}
