/*
 * Rolls against chance when the effect comes into play and, on success, makes the player
 * invincible and puts a shield on the player that fades out over the same time. Start handles the
 * first activation, and OnEnable repeats the roll when the object is enabled again with a spell
 * already assigned.
 */
using System;
using UnityEngine;


public class BlessingEffect : SpellEffect
{
    [SerializeField] private FadeOut shieldPrefab;
    [SerializeField] private float invincibilityTime = 2f;
    #region KeyFunctions

    private void OnEnable()
    {
        if(spell != null)
        {
            if(UnityEngine.Random.value <= chance)
            {
                // The duration grows with stacks: invincibilityTime 2 and combinationAmount 2 give
                // 2 * 3 = 6 seconds.
                GameManager.Player.InvincibleTimer = invincibilityTime * (combinationAmount + 1);
                FadeOut blue = Instantiate(shieldPrefab, GameManager.Player.transform);
                blue.Timer = GameManager.Player.InvincibleTimer;
                blue.destroy = true;
                blue.GetComponent<Animator>().SetBool("Target", true);
            }
        }
    }


    private void Start()
    {
        if (UnityEngine.Random.value <= chance)
        {
            GameManager.Player.InvincibleTimer = invincibilityTime * (combinationAmount + 1);
            FadeOut blue = Instantiate(shieldPrefab, GameManager.Player.transform);
            blue.Timer = GameManager.Player.InvincibleTimer;
            blue.destroy = true;
            blue.GetComponent<Animator>().SetBool("Target", true);
        }
    }

    #endregion
}
