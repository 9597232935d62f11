using UnityEngine;

public class LuckyBoxRewardUI : MonoBehaviour
{
    /// <summary>
    /// The box being opened: 0 normal, 1 epic.
    /// </summary>
    public static int keyOpenLuckyBox;
}
