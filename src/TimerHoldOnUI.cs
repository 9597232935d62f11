/*
 * Keeps three flags for whether the upgrade, lucky wheel and lucky box screens are open, in a
 * singleton that persists across scenes. The toggle methods flip the flags, and every change of
 * the active scene resets all three to false.
 */
using ZenveZa;
using UnityEngine.SceneManagement;

public class TimerHoldOnUI : PersistentSingleton<TimerHoldOnUI>
{
    public bool uiUpgradeActive;
    public bool uiLuckyWheelActive;
    public bool uiLuckyBoxActive;

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        // Subscribed once in Start and removed in OnDestroy, so the handler lasts as long as this
        // object.
        SceneManager.activeSceneChanged += OnSceneChange;
    }

    private void OnDestroy()
    {
        SceneManager.activeSceneChanged -= OnSceneChange;
    }

    private void OnSceneChange(Scene oldScene, Scene newScene)
    {
        DeactiveUI();
    }

    public void ToggleUIUpgrade()
    {
        uiUpgradeActive = !uiUpgradeActive;
    }

    public void ToggleUILuckyWheel()
    {
        uiLuckyWheelActive = !uiLuckyWheelActive;
    }

    public void ToggleLuckyBox()
    {
        uiLuckyBoxActive = !uiLuckyBoxActive;
    }

    void ActiveUI()
    {
        uiUpgradeActive = true;
        uiLuckyWheelActive = true;
        uiLuckyBoxActive = true;
    }

    void DeactiveUI()
    {
        uiUpgradeActive = false;
        uiLuckyWheelActive = false;
        uiLuckyBoxActive = false;
    }
}
