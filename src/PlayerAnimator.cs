/*
 * Exposes an Animator field to be assigned in the inspector.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerAnimator : MonoBehaviour
{
    public Animator noel;
    private void Awake()
    {
        
    }
}
