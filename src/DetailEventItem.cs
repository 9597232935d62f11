using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The amount of event items an offer gives.
/// </summary>
public class DetailEventItem : MonoBehaviour
{
    public Text text;

    public void SetValue(int value)
    {
        text.text = value.ToString();
    }
}
