/*
 * Halves the player character's MoveSpeed again on every frame while enabled.
 */
using UnityEngine;

public class PlayerSlow : MonoBehaviour
{
    void Update()
    {
        GameManager.Player.Character.MoveSpeed /= 2;
    }
}
