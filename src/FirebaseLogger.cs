using Firebase.Analytics;

/// <summary>
/// Analytics events of the menu.
/// </summary>
public static class FirebaseLogger
{
    public static void LogButtonClick(string screen, string button)
    {
        FirebaseAnalytics.LogEvent("button_click", new Parameter("screen", screen), new Parameter("button", button));
    }
}
