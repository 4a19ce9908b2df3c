/*
 * Destroys its GameObject once the serialized countdown, reduced by frame time, reaches zero or
 * below.
 */
using UnityEngine;

public class DestroyEnvirormentEffect : MonoBehaviour
{
    [SerializeField]
    private float destroyTimer;

    private void Update()
    {
        if(destroyTimer <= 0)
        {
            Destroy(gameObject);
        }
        destroyTimer -= Time.deltaTime;
    }
}
