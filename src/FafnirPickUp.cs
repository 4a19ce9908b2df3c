/*
 * Returns any collider tagged Coin that enters this trigger to the object pool.
 */
using UnityEngine;
using UnityEngine.Events;
public class FafnirPickUp : MonoBehaviour
{

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Coin")) UnityObjectPool.Despawn(collision.GetComponent<Coin>());
    }
}
