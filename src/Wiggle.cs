/*
 * Sways a RectTransform left and right along x around its starting anchored position as a sine
 * wave; startOffset sets the starting phase.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class Wiggle : MonoBehaviour
{
    [SerializeField]
    private float startOffset;

    [SerializeField]
    private float speed = 0.02f;

    [SerializeField]
    private float distance = 8f;


    private RectTransform rTransform;
    private Vector2 startPos;
    private float curOffset;


    private void Start()
    {
        curOffset = startOffset;
        rTransform = GetComponent<RectTransform>();
        startPos = rTransform.anchoredPosition;
    }

    private void Update()
    {
        curOffset += speed * Time.deltaTime;
        // speed is in radians per second and distance is the swing in each direction. With 0.02,
        // one full cycle of 2π takes about 314 seconds, and with 8 it moves ±8 units.
        rTransform.anchoredPosition = startPos + new Vector2(Mathf.Sin(curOffset) * distance, 0);
    }
}
