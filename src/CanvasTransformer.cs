/*
 * Forces this RectTransform's size to 320 by 180 at Start.
 */
using UnityEngine;

public class CanvasTransformer : MonoBehaviour
{
    private void Start()
    {
        GetComponent<RectTransform>().sizeDelta = new Vector2(320, 180);
    }
}
