/*
 * On a chance roll, gives the player a shield parented to them if they have none, and at three
 * stacks also marks the ally as shielded. Start and OnEnable run the same roll. The IsShielded
 * check keeps a second shield from being created while one exists.
 */
using UnityEngine;

public class Vivus : SpellEffect
{
    [SerializeField]
    FadeOut shieldPrefab;
    Ally ally;

    void OnEnable()
    {
        if (spell != null && Random.value <= chance && !GameManager.Player.IsShielded)
        {
            GameManager.Player.IsShielded = true;
            GameManager.Player.Shield = Instantiate(shieldPrefab, GameManager.Player.transform);
            GameManager.Player.Shield.transform.localPosition = Vector2.zero;
            GameManager.Player.Shield.GetComponent<Animator>().SetBool("Target", true);
            if (combinationAmount == 3)
            {
                // The ally is looked up here because OnEnable can run before Start has set it.
                if (ally == null)
                    ally = spell.GetComponent<Ally>();
                ally.IsShielded = true;
            }
        }
    }

    void Start()
    {
        if (ally == null)
            ally = spell.GetComponent<Ally>();

        if (Random.value <= chance && !GameManager.Player.IsShielded)
        {
            GameManager.Player.IsShielded = true;
            GameManager.Player.Shield = Instantiate(shieldPrefab, GameManager.Player.transform);
            GameManager.Player.Shield.transform.localPosition = Vector2.zero;
            GameManager.Player.Shield.GetComponent<Animator>().SetBool("Target", true);

            if (combinationAmount == 3)
            {
                ally.IsShielded = true;
            }
        }
    }
}
