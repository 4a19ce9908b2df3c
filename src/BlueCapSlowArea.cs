/*
 * Slows the player inside this trigger: entering halves Character.MoveSpeed and parents a freeze
 * effect to the player, and exiting doubles the speed back and destroys that effect.
 */
using UnityEngine;

public class BlueCapSlowArea : MonoBehaviour
{
    [SerializeField]
    private GameObject frezzePrefab;

    private GameObject frezze;

    private void Start()
    {
       
    }

    private void Update()
    {
      
    }

    private void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (collider2D.gameObject.GetComponent<Player>() != null)
        {
            frezze = Instantiate(frezzePrefab, new Vector3(GameManager.Player.transform.position.x, GameManager.Player.transform.position.y, GameManager.Player.transform.position.z), Quaternion.identity, GameManager.Player.transform);
            // Halving on enter and doubling on exit restores the speed, for example 100 to 50 and
            // back to 100, only when each entry is paired with one exit.
            GameManager.Player.Character.MoveSpeed /= 2;
        }
    }

    private void OnTriggerExit2D(Collider2D collider2D)
    {
        if (collider2D.gameObject.GetComponent<Player>() != null)
        {
            GameManager.Player.Character.MoveSpeed *= 2;
           
            if (frezze != null)
            {
                Destroy(frezze);
            }
           
        }
    }
}
