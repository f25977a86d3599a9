/*
 * Copies an inspector-set sorting layer name and order onto one renderer on this GameObject,
 * picked by the type field. Start applies it once, and Refresh can be called again after the
 * fields change.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour 
{
    public enum SortingLayerType
    {
        Mesh,
        Particle,
        Trail,
        Line
    };
    /// <summary>
    /// Chooses which component Refresh writes to: the generic Renderer, the particle system's
    /// Renderer, a TrailRenderer or a LineRenderer.
    /// </summary>
    public SortingLayerType type;


    public string sortingLayerName;
    public int sortingOrder;
    // Use this for initialization
    void Start()
    {
        Refresh();
    }

    public void Refresh()
    {
        switch (type)
        {
            case SortingLayerType.Mesh:
                GetComponent<Renderer>().sortingLayerName = sortingLayerName;
                GetComponent<Renderer>().sortingOrder = sortingOrder;
                break;
            case SortingLayerType.Particle:
                // The ParticleSystem's own GetComponent searches this same GameObject, so this
                // sets the Renderer component that sits beside the particle system.
                GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingLayerName;
                GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder;
                break;
            case SortingLayerType.Trail:
                TrailRenderer tr = GetComponent<TrailRenderer>();
                tr.sortingLayerName = sortingLayerName;
                tr.sortingOrder = sortingOrder;
                break;
            case SortingLayerType.Line:
                LineRenderer lr = GetComponent<LineRenderer>();
                lr.sortingLayerName = sortingLayerName;
                lr.sortingOrder = sortingOrder;
                break;
        }
    }
}
