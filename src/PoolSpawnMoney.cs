/*
 * Spawns and despawns reward icons for the UI from one PathologicalGames pool, named by namePool,
 * and plays a short DOTween punch on the star, gem or dogtag counters. SpawnUI copies position and
 * anchors from a template RectTransform, so the pooled icon starts where the template sits.
 * DespawnUI returns the icon to the pool under poolParentT.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using ZenveZa;
using UnityEngine.UI;

public class PoolSpawnMoney : SgkSingleton<PoolSpawnMoney>
{
    public Transform parrentRootCanvas;
    public string namePool = "SpawnGemUIAchievement";
    public Transform poolParentT;

    public string nameTargetStar = "TargetStar";
    public string nameTargetGem = "TargetGem";
    public string nameTargetDogtag = "TargetDogtag";

    public Transform starTransformUI;
    public Transform gemTransformUI;
    public Transform dogtagTransformUI;
    private Vector3 vtPunchScaleUI = new Vector3(0.25f,0.25f,0.25f);

    /// <summary>
    /// Resets the scale and kills running tweens on the transform with completion before starting
    /// the new punch, so rapid calls restart from scale one instead of stacking. The punch is 0.25
    /// on each axis over 0.07 seconds, with vibrato 10 and elasticity 1.
    /// </summary>
    public void ScaleStarUI()
    {
        starTransformUI.localScale = Vector3.one;
        starTransformUI.DOKill(true);
        starTransformUI.DOPunchScale(vtPunchScaleUI, 0.07f, 10, 1);
    }

    public void ScaleGemUI()
    {
        gemTransformUI.localScale = Vector3.one;
        gemTransformUI.DOKill(true);
        gemTransformUI.DOPunchScale(vtPunchScaleUI, 0.07f, 10, 1);
    }
    public void ScaleDogtagUI()
    {
        dogtagTransformUI.localScale = Vector3.one;
        dogtagTransformUI.DOKill(true);
        dogtagTransformUI.DOPunchScale(vtPunchScaleUI, 0.07f, 10, 1);
    }

    /// <summary>
    /// Only the star and gem scales are reset here. Despawn is skipped when the pool does not
    /// report the transform as spawned, so a repeated call for the same icon does nothing.
    /// </summary>
    public void DespawnUI(Transform t)
    {
        starTransformUI.localScale = Vector3.one;
        gemTransformUI.localScale = Vector3.one;
        if (PoolManager.Pools[namePool].IsSpawned(t))
        {
            PoolManager.Pools[namePool].Despawn(t, poolParentT);
        }
    }

    /// <summary>
    /// The spawned prefab needs a RectTransform, and that component is what gets returned. This
    /// overload parents the instance under parrentStore; the other overload leaves parenting to the
    /// pool.
    /// </summary>
    public Transform SpawnUI(Transform objSpawn, Transform parrentStore, RectTransform clone)
    {
        var t         = PoolManager.Pools[namePool].Spawn(objSpawn, parrentStore);
        var rectTrans = t.GetComponent<RectTransform>();
        rectTrans.localScale   = Vector3.one;
        rectTrans.anchoredPosition3D = clone.anchoredPosition3D;
        rectTrans.anchorMax    = clone.anchorMax;
        rectTrans.anchorMin    = clone.anchorMin;
        return rectTrans;
    }

    public Transform SpawnUI(Transform objSpawn, RectTransform clone)
    {
        var t         = PoolManager.Pools[namePool].Spawn(objSpawn);
        var rectTrans = t.GetComponent<RectTransform>();
        rectTrans.localScale   = Vector3.one;
        rectTrans.anchoredPosition3D = clone.anchoredPosition3D;
        rectTrans.anchorMax    = clone.anchorMax;
        rectTrans.anchorMin    = clone.anchorMin;
        return rectTrans;
    }
}
