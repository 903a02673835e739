/*
 * In Start, puts the renderer of this object's ParticleSystem on the named sorting layer at order
 * 1.
 */
using UnityEngine;

public class SetParticleSortingLayer : MonoBehaviour {
    public string sortingLayerName;

    // Use this for initialization
    void Start () {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingLayerName;
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 1;
    }
}
