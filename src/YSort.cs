/*
 * Each frame, including in the editor, sets the sorting order to minus sixteen times the sprite's
 * bottom edge (minus heightAboveGround), so lower sprites draw in front.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[ExecuteInEditMode]
public class YSort : MonoBehaviour
{
    private SpriteRenderer spr;
    [SerializeField] private int heightAboveGround = 0;

    private void Awake()
    {
        spr = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        if (spr)
        {
            float height = spr.bounds.center.y - spr.bounds.extents.y - heightAboveGround;
            // Bottom at y = 2 gives order -32.
            spr.sortingOrder = -(int) (height * 16);
        }
    }
}
