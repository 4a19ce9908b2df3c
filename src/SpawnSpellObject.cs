/*
 * Places a pooled ally beside the player on spawn and starts its spawn state, with the fade-in and
 * collider switched on.
 */
using UnityEngine;

public class SpawnSpellObject : SpellObject
{
    private Ally ally;
    private FadeIn fader;

    private void Awake()
    {
        ally = GetComponent<Ally>();
        fader = GetComponent<FadeIn>();
    }

    public override void OnSpawned()
    {
        base.OnSpawned();
        Vector2 spawnOffset = Vector2.zero;
        // The ally lands 2 units in the facing direction: a player at (5, 3) facing left puts it
        // at (3, 3); any other facing value leaves no offset.
        switch (GameManager.Player.FacingDirection)
        {
            case FacingDirection.Left:
                spawnOffset += new Vector2(-2, 0);
                break;
            case FacingDirection.Right:
                spawnOffset += new Vector2(2, 0);
                break;
            case FacingDirection.Up:
                spawnOffset += new Vector2(0, 2);
                break;
            case FacingDirection.Down:
                spawnOffset += new Vector2(0, -2);
                break;
        }

        transform.position = GameManager.Player.transform.Pos2D() + spawnOffset;
        fader.enabled = true;
        ally.Collider.enabled = true;
        ally.MachineInstance.ChangeState<AlllySpawn>(ally);
    }
}
