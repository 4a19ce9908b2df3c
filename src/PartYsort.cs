/*
 * Sets a particle renderer's sorting order from the bottom of its bounds each frame, so lower
 * particles draw in front.
 */
using UnityEngine;

public class PartYsort : MonoBehaviour
{

    ParticleSystemRenderer par;
    void Awake()
    {
        par = GetComponent<ParticleSystemRenderer>();
    }

    [SerializeField]
    int heightAboveGround;
    void Update()
    {
        if (par)
        {
            var realY = par.bounds.center.y - par.bounds.extents.y;
            realY -= heightAboveGround;
            // Example: a bottom at y 2.5 with heightAboveGround 1 gives realY 1.5 and an order of
            // -24.
            par.sortingOrder = (-(int)(realY * 16));

        }
    }
}
