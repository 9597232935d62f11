/*
 * Moves an enemy onto a looping spline path chosen from pathLoops, either with a tween to the
 * path's position or at once. A counter lets only the first successful call take effect. Both
 * entry points configure the BaseEnemy's splineMove in the same way, with a closed
 * CatmullRom-style loop by default.
 */
using System;
using ZenveZa;
using SWS;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class PathLoopAction : MonoBehaviour
{
    [Space(5)]
    [Header("If no any path is set, default path will be used")]
    public PathManager[] pathLoops;
    public float timeTransformPath = 1;
    public Ease easeTransform = Ease.Linear;
    public PathType pathType = PathType.CatmullRom;
    /// <summary>
    /// A non-zero timesApplied means the loop path was already applied, and later calls do nothing.
    /// </summary>
    private int timesApplied;
    private BaseEnemy _base;

    private void Awake()
    {
        _base = GetComponent<BaseEnemy>();
        if (_base==null)
        {
            Debug.LogWarning("This object: "+gameObject.name+" has not valid for ExtendAction. Missing Base Enemy");
        }
    }

    public void SetLoopPath()
    {
        if (timesApplied==0)
        {
            var path = GetPath();
            if (path!=null)
            {
                var posEnd = path.gameObject.transform.position;
                // The path is applied only when the tween finishes. timesApplied goes up right
                // away, so a second call during the tween does nothing.
                transform.DOMove(posEnd, timeTransformPath).SetEase(easeTransform).OnComplete(() =>
                    {
                        _base.SetPath(path, 0);
                        _base.M_SplineMove.loopType = splineMove.LoopType.loop;
                        _base.M_SplineMove.pathType = pathType;
                        _base.M_SplineMove.closeLoop = true;
                    });
                timesApplied++;
            }
        }
    }
    public void SetLoopPathInstanly()
    {
        // This sets the field for good, so a later SetLoopPath call on this object would also move
        // with zero duration.
        timeTransformPath = 0;
        if (timesApplied==0)
        {
            var path = GetPath();
            if (path!=null)
            {
                _base.SetPath(path, 0);
                _base.M_SplineMove.loopType = splineMove.LoopType.loop;
                _base.M_SplineMove.pathType = pathType;
                _base.M_SplineMove.closeLoop = true;
                timesApplied++;
            }
        }
    }

    private PathManager  GetPath()
    {
        var index = 0;
        var length = pathLoops.Length;

        // With no paths, null is returned and timesApplied stays 0, so a later call can try again.
        if (length==0)
        {
            Debug.LogWarning("Paths was not found at Set Path Loop, use default instead");
            return null;
        }
        // A single path always uses index 0. With more paths, one is picked at random, since the
        // int Range excludes length.
        if (length>1)
        {
            index = Random.Range(0, length);
        }
        return pathLoops[index];
    }
}
