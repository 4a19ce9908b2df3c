/*
 * Bobs a target object up and down around the position it had at Start. The offset is
 * sin(fixedTime · π · moveSpeed) · hoverDistance, so a moveSpeed of 1 completes one cycle every 2
 * seconds.
 */
using UnityEngine;

public class Hover : MonoBehaviour
{
    [SerializeField] private float hoverDistance;
    [SerializeField] private float moveSpeed;
    [SerializeField] private GameObject transform;
    Vector2 tempPos;

    Vector2 posOffset;

    // Use this for initialization
    void Start()
    {
        posOffset = transform.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        tempPos = posOffset;
        tempPos.y += Mathf.Sin(Time.fixedTime * Mathf.PI * moveSpeed) * hoverDistance;
        transform.transform.position = tempPos;
    }
}
