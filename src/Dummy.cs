/*
 * On Awake, removes this component, but not its GameObject, unless a new game was started.
 */
using UnityEngine;

public class Dummy : MonoBehaviour
{
    private void Awake()
    {
        if(!UnitySingleton<GameManager>.Instance.NewGamePressed)
        {
            Destroy(this);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
    }
}
