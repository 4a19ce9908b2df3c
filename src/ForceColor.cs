using UnityEngine;

/// <summary>
/// Resets the sprite colour to a fixed value every frame, overriding any other script that changes
/// it.
/// </summary>
public class ForceColor : MonoBehaviour
{
    [SerializeField] private Color color = Color.white;
    // Update is called once per frame
    [SerializeField] private SpriteRenderer spriteRenderer;
    void Update()
    {
        spriteRenderer.color = color;
    }
}
