/*
 * Reports ground enemies that enter or leave this trigger to the owning DashWithTail. Each report
 * is tagged with this component's instance ID, so each tail's contacts are tracked apart.
 */
using UnityEngine;

public class DashTail : MonoBehaviour
{
    #region Variables
    [SerializeField] private DashWithTail dash;
    private int id;
    #endregion

    #region KeyFunctions
    void Start()
    {
        id = GetInstanceID();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Only solid colliders count, and flying enemies are ignored here and on exit alike, so
        // every add has a matching remove.
        if (!collision.isTrigger)
        {
            Enemy enemy = collision.GetComponent<Enemy>();
            if (enemy != null)
            {
                if (!enemy.IsFlying)
                {
                    dash.AddEnemy(id, enemy);
                }
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.isTrigger)
        {
            Enemy enemy = collision.GetComponent<Enemy>();
            if (enemy != null)
            {
                if (!enemy.IsFlying)
                {
                    dash.RemoveEnemy(id, enemy);
                }
            }
        }
    }
    #endregion
}
