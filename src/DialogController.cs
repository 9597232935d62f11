using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The toast that tells what a claim paid.
/// </summary>
public class DialogController : MonoBehaviour
{
    public Text text;

    public void SetText(string value)
    {
        text.text = value;
    }
}
