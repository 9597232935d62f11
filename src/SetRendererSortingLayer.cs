/*
 * Applies the inspector's sorting layer name and order to the particle system's renderer once at
 * start, skipping it when no renderer exists.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class SetRendererSortingLayer : MonoBehaviour
{
    public string sortingLayerName;
    public int sortingLayerId;

    void Start()
    {
        Renderer render = gameObject.GetComponent<ParticleSystem>().GetComponent< Renderer>();

        if (render != null)
        {
            render.sortingLayerName = sortingLayerName;
            // sortingLayerId sets draw order within the named layer.
            render.sortingOrder = sortingLayerId;
        }
    }
}
