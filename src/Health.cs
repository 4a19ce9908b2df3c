/*
 * Tracks a float health value against an integer maximum and raises Ondeath when damage brings it
 * to zero or below. Init sets both values and subscribes the first death handler.
 * PushOnDeathAction puts a handler ahead of the ones already subscribed.
 */
using System;
using UnityEngine;


public class Health : MonoBehaviour
{
    [SerializeField]
    int maxHealth;
    float currentHealth;
    public float CurrentHealth
    {
        get { return currentHealth; }
    }

    public int MaxHealth
    {
        get { return maxHealth; }
        set { maxHealth = value; }
    }

    public event Action Ondeath;
    public void Init(int maxHealth,bool isAlly, Action onDeath)
    {
        this.maxHealth = maxHealth;
        currentHealth = maxHealth;
        this.isAlly = isAlly;
        // Init adds to the handlers instead of replacing them, so calling it twice leaves both
        // handlers subscribed.
        Ondeath += onDeath;
    }

    public void PushOnDeathAction(Action onDeath)
    {
        // Rebuilds the delegate with onDeath first so it runs before existing handlers;
        // GetInvocationList needs at least one handler already subscribed.
        var allactions = Ondeath.GetInvocationList();
        Ondeath = onDeath;
        for (int i = 0; i < allactions.Length; i++)
        {
            Ondeath += (Action)allactions[i];
        }


    }
    public void TakeDamage(float amount)
    {

        currentHealth -= amount;
        if (currentHealth <= 0)
        {
            if (Ondeath != null)
            {
                Ondeath();
            }
            else
            {
                Debug.LogError("No ondeath");
            }


        }
    }

    public void Heal(float amount)
    {
        currentHealth += amount;
        // For example, with maxHealth 10 and currentHealth 7, Heal(5) gives 12, which is clamped
        // to 10.
        if (currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }
    }

    bool isAlly;
    public void ChangeLoyalty(bool isAlly)
    {
        this.isAlly = isAlly;

    }

    private void OnDestroy()
    {
        if (!Singleton.IsApplicationClosing)
        {
        }

    }
}
