/*
 * Creates a copy of spiritualAllyPrefab each time the component is enabled once spell is set.
 */
using UnityEngine;

public class SpiritualAlly : SpellEffect
{
    [SerializeField]
    GameObject spiritualAllyPrefab;

    GameObject spirit;

    void OnEnable()
    {
        if (spell != null)
        {
            spirit = Instantiate(spiritualAllyPrefab);
        }
    }
}
