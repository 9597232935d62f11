using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An app bar of the offer wall: the partner app's name and icon.
/// </summary>
public class AppHandler : MonoBehaviour
{
    public Text appName;
    public Image icon;

    public void UpdateAppInfoToUI(AppInfo app)
    {
        appName.text = app.name;
        UpdateIcon(app);
    }

    public void UpdateIcon(AppInfo app)
    {
        icon.sprite = app.icon;
    }
}
