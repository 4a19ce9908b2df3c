/*
 * A short-lived pool placed from a given point; it roots enemies that touch it and destroys itself
 * after six seconds.
 */
using UnityEngine;

public class BloodPoolRandomizer : MonoBehaviour
{
    [SerializeField] private RootStatusEffect rootStatus;
    [SerializeField] private SpriteRenderer spriteRenderer;
    private float effectTime = 6;

    public void Init(Vector2 pos)
    {
        // Shifts the point up 2 units before passing it to LimitToCircle with centre zero and 20.
        gameObject.transform.position = Utils.LimitToCircle(pos + new Vector2(0, 2), Vector2.zero, 20);
    }

    private void Update()
    {
        effectTime -= Time.deltaTime;
        if (effectTime <= 0)
            Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collider2D)
    {
        // Only solid colliders count, so an enemy's trigger colliders do not add extra root
        // effects.
        if (!collider2D.isTrigger)
        {
            if (collider2D.gameObject.tag == "Enemy")
            {
                RootStatusEffect effect = Instantiate(rootStatus);
                effect.transform.SetParent(collider2D.transform);
                effect.Init(null, collider2D.GetComponent<Enemy>(), 0, 0, 0, null, false, true);
            }
        }
    }
}
