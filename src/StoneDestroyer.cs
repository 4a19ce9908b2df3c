/*
 * Removes a stone obstacle when an enemy targeting Catoblepas or Gullinbursti hits it, leaves a
 * dust effect, and rescans the A* grid so paths can cross the freed cells.
 */
using UnityEngine;

public class StoneDestroyer : MonoBehaviour
{
  [SerializeField]
  private FadeOut dustObject;

  [SerializeField]
  private Vector3 dustScale;

  private void OnCollisionEnter2D(Collision2D collision)
  {
    Enemy e = collision.gameObject.GetComponent<Enemy>();
    if(e != null)
    {
      if(e.TargetMachine == MachineMarker.Catoblepas || e.TargetMachine == MachineMarker.Gullinbursti)
      {
        FadeOut dust = Object.Instantiate(dustObject);
        dust.transform.position = transform.position;
        dust.transform.localScale = dustScale;
        // Deactivating first turns off the collider before the rescan in the same frame, because
        // Destroy only takes effect at frame end.
        gameObject.SetActive(false);
        Destroy(gameObject);
        Pathfinding.GridGraph grid = AstarPath.active.data.gridGraph;
        AstarPath.active.Scan(grid);
      }
    }
  }
}
