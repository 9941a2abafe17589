/*
 * Puts this object's particle renderer on the configured sorting layer and order at Awake, so it
 * is drawn in that layer's order.
 */
using UnityEngine;

namespace Core
{
    public class ParticleSortingLayer : MonoBehaviour
    {
        [SerializeField]
        private string sortingLayerName;
        [SerializeField]
        private int sortingOrder;

        void Awake()
        {
            particleSystem.renderer.sortingLayerName = sortingLayerName;
            particleSystem.renderer.sortingOrder = sortingOrder;
        }
    }
}
