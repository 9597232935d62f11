using DG.Tweening;
using Sirenix.OdinInspector;
using ZenveZa;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flies each icon in animUI from its own anchors to the anchors of target, then puts it back,
/// hidden, at its starting place so it can fly again.
/// </summary>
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
        delay = new WaitForSeconds(delayAnimUI);
    }

    [Button]
    public void RunAnim()
    {
        StartCoroutine(TimerAnim());
    }

    /// <summary>
    /// Icons start delayAnimUI seconds apart. The wait object is built once in Awake, so changing
    /// delayAnimUI later has no effect.
    /// </summary>
    private System.Collections.IEnumerator TimerAnim()
    {
        int c = animUI.Length;

        for (int i = 0; i < c; i++)
        {
            DoMove(animUI[i], true);
            yield return delay;
        }
    }

    public void DoMove(RectTransform t, bool includeScale = true)
    {
        // The start anchors and position are captured before the move, because the completion
        // callback restores them.
        Vector3 tempT = t.anchoredPosition3D;
        Vector2 tempMax = t.anchorMax;
        Vector2 tempMin = t.anchorMin;

        t.gameObject.SetActive(true);

        DOVirtual.DelayedCall(.75f, () =>
        {
            // The icon is reparented to the root canvas only for the flight. It goes back under
            // currentPoolT when it lands.
            t.SetParent(PoolSpawnMoney.Instance.parrentRootCanvas);

            t.DOAnchorMax(target.anchorMax, speedBase, false);
            t.DOAnchorMin(target.anchorMin, speedBase, false);
            t.DOAnchorPos(target.anchoredPosition, speedBase, false).OnComplete(() =>
            {
                if (includeScale)
                {
                    // The counter to pulse is picked by the target's name. Any name other than the
                    // gem or star target falls through to the dogtag counter.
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

                t.SetParent(currentPoolT);
                t.DOAnchorMax(tempMax, 0f, false);
                t.DOAnchorMin(tempMin, 0f, false);

                t.anchoredPosition3D = tempT;

                t.gameObject.SetActive(false);
                t.localScale = Vector3.one;

                if (usePool)
                {
                    PoolSpawnMoney.Instance.DespawnUI(transform);
                }
            });
        });
    }

    /// <summary>
    /// All icons start at once here, and no counter pulses.
    /// </summary>
    public void RunDifferAnim()
    {
        for (int i = 0; i < animUI.Length; i++)
        {
            DoMove(animUI[i], false);
        }
    }
}
