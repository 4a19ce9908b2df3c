/*
 * Spawns a tree just below the player, marks every living enemy as affected by the arch spell and
 * rescans the A* grid graph so the graph reflects the scene with the tree in it. When effectTime
 * runs out, it rescans the grid once more and destroys itself.
 */
using Pathfinding;
using UnityEngine;

public class BloomSpell : ArchSpell
{
    #region Variables
    #region Prefabs
    [SerializeField] private GameObject bloomTree;
    private GameObject bloomTreePreab;
    #endregion


    #region UI/Misc

    #endregion
    private float screenEffectTimer;
    #endregion


    #region KeyFunctions

    void Start()
    {

        if (!Singleton.IsApplicationClosing)
        {
            // The tree sits 0.5 units below the player's position, and the instance is kept in
            // bloomTreePreab.
            bloomTreePreab = Instantiate(bloomTree, new Vector3(GameManager.Player.transform.position.x, GameManager.Player.transform.position.y - 0.5f), Quaternion.identity);

            for (int i = 0; i < GameManager.Instance.EnemiesInArena.Count; i++)
            {
                if (GameManager.Instance.EnemiesInArena[i].ActiveState != EnemyDeath.Instance)
                {
                    GameManager.Instance.EnemiesInArena[i].AffectedByArchSpell = true;
                }
            }

            GridGraph gg = AstarPath.active.data.gridGraph;
            AstarPath.active.Scan(gg);
        }

    }


    void Update()
    {
        effectTime -= Time.deltaTime;
        if (effectTime <= 0)
        {
            GridGraph gg = AstarPath.active.data.gridGraph;
            AstarPath.active.Scan(gg);
            Destroy(gameObject);
        }

    }
    #endregion
}
