using UnityEngine;
using UnityEngine.UI;

namespace ZenveZa
{
    /// <summary>
    /// The in-game HUD: the player's kills and the boss health bar.
    /// </summary>
    public class UIManager : SgkSingleton<UIManager>
    {
        public int numberEnemy;
        public GameObject BarBoss;
        public Image HpBarBoss;
    }
}
