/*
 * Flies a set of reward icons from their resting spots to a target counter in the UI, one after
 * another. RunAnim steps through animUI with a fixed pause between icons. RunDifferAnim launches
 * them all at once and skips the counter pulse. Each icon in DoMove is moved under the pool's root
 * canvas, tweened to the target's anchors and position, and then put back where it started and
 * hidden. When usePool is set, each finishing icon also asks PoolSpawnMoney to take this
 * controller back.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using ZenveZa;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AnimMoneyUICtrl : MonoBehaviour
{
    public Transform currentPoolT;
    public RectTransform target;
    public RectTransform[] animUI;

    private WaitForSeconds delay;

    public float speedBase = 1;
    public float delayAnimUI = 0.1f;
    public bool usePool = false;

    private void Awake()
    {
        currentPoolT = transform;
        // The wait is built once here, so changing delayAnimUI later has no effect on spacing.
        delay = new WaitForSeconds(delayAnimUI);
    }

    [Button]
    public void RunAnim()
    {
        StartCoroutine(TimerAnim());
    }

    /// <summary>
    /// Icon i starts i × delayAnimUI seconds after the first; with 0.1 the fifth starts at 0.4 s.
    /// </summary>
    private System.Collections.IEnumerator TimerAnim()
    {
        int count = animUI.Length;

        for (int i = 0; i < count; i++)
        {
            DoMove(animUI[i], true);
            yield return delay;
        }
    }

    public void DoMove(RectTransform icon, bool includeScale = true)
    {
        // Start anchors and position are saved so the icon can be restored for the next run.
        Vector3 startPosition = icon.anchoredPosition3D;
        Vector2 startAnchorMax = icon.anchorMax;
        Vector2 startAnchorMin = icon.anchorMin;

        icon.gameObject.SetActive(true);

        // Each icon stays visible at its start for 0.75 s before flying for speedBase seconds.
        DOVirtual.DelayedCall(.75f, () =>
        {
            icon.SetParent(PoolSpawnMoney.Instance.parrentRootCanvas);

            icon.DOAnchorMax(target.anchorMax, speedBase, false);
            icon.DOAnchorMin(target.anchorMin, speedBase, false);
            icon.DOAnchorPos(target.anchoredPosition, speedBase, false).OnComplete(() =>
            {
                if (includeScale)
                {
                    // The target's name selects which counter pulses; any name other than the gem
                    // or star target pulses the dogtag counter.
                    if (target.name.Equals(PoolSpawnMoney.Instance.nameTargetGem))
                    {
                        PoolSpawnMoney.Instance.ScaleGemUI();
                    }
                    else if (target.name.Equals(PoolSpawnMoney.Instance.nameTargetStar))
                    {
                        PoolSpawnMoney.Instance.ScaleStarUI();
                    }
                    else
                    {
                        PoolSpawnMoney.Instance.ScaleDogtagUI();
                    }
                }

                // Restores parent, anchors, position and scale so the icon can be reused.
                icon.SetParent(currentPoolT);
                icon.DOAnchorMax(startAnchorMax, 0f, false);
                icon.DOAnchorMin(startAnchorMin, 0f, false);

                icon.anchoredPosition3D = startPosition;

                icon.gameObject.SetActive(false);
                icon.localScale = Vector3.one;

                if (usePool)
                {
                    PoolSpawnMoney.Instance.DespawnUI(transform);
                }
            });
        });
    }

    public void RunDifferAnim()
    {
        for (int i = 0; i < animUI.Length; i++)
        {
            DoMove(animUI[i], false);
        }
    }
}
