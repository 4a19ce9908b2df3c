/*
 * Fires extra copies of a projectile spell at a resource price. Start subscribes Spawn to
 * OnFirstProjectileSpawned, or for StoneBarrage subscribes StoneSpawn to
 * ActivatingPlayerProjectile instead. Spawn removes itself on its first call and OnEnable adds it
 * back with amount reset. StoneSpawn counts amount down, adding copies on successive activations.
 * Each copy is a new instance from playerProjectileToSpawn, placed at the player and sent along
 * the reference projectile's velocity turned by a random angle.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script that summons extra clones of chosen spells
/// </summary>
public class Volley : SpellEffect
{
    [SerializeField, Tooltip("PlayerProjectiles to instantiate")]
    List<PlayerProjectile> playerProjectileToSpawn = new List<PlayerProjectile>();

    [SerializeField, Tooltip("Decides amount of volley clones for volley to shoot")]
    int amountOfClones = 4;

    /// <summary>
    /// Copies still owed to StoneBarrage; it starts at combinationAmount + 1 and counts down.
    /// </summary>
    int amount;

    [SerializeField]
    int rotationValue = 20;

    /// <summary>
    /// Looked up once in Start; every copy's Init takes its movement values from it.
    /// </summary>
    ProjectileSpellObjectStats stats;

    ProjectileSpellObject pSpellObject;

    void Start()
    {
        pSpellObject = (ProjectileSpellObject)spell;

        stats = SpellInfoManager.Instance.ProjectileStats.Find(sp => sp.Spell == spell.Spell);

        if (spell.Spell != SpellEnum.StoneBarrage)
            pSpellObject.OnFirstProjectileSpawned += Spawn;
        else
        {
            amount = combinationAmount + 1;

            pSpellObject.ActivatingPlayerProjectile += StoneSpawn;
        }
    }

    void StoneSpawn(PlayerProjectile referenceProj)
    {
        // The price is paid only while amount is still full, that is on the first activation. If
        // the player cannot pay, no copies come from this activation and amount stays full, so the
        // next activation tries again.
        if (amount == combinationAmount + 1)
        {
            // The price is the spell's ResourceCost plus the stack count squared, so cost 10 at 2
            // stacks charges 14.
            if (GameManager.Player.CurrentMana >= SpellInfoManager.Instance.AllSpellObjects.Find(s => s.Spell == spell.Spell).ResourceCost + combinationAmount * combinationAmount)
            {
                int manaCost = SpellInfoManager.Instance.AllSpellObjects.Find(s => s.Spell == spell.Spell).ResourceCost + combinationAmount * combinationAmount;
                GameManager.Player.CurrentMana -= manaCost;
                GameManager.ObjectBuilder.BuildFlyingLabelText(GameManager.Player.transform.position, "- " + manaCost, PlayerCasting.Instance.Mana);
            }
            else
                return;
        }
        // At three stacks amount starts at 4, so on the paid activation both this block and the
        // next run. That activation spawns two copies and leaves amount at 2; the total is still
        // combinationAmount + 1.
        if (amount == (4))
        {
            amount--;
            Vector2 dir = referenceProj.Velocity;
            PlayerProjectile newArrow = Instantiate(playerProjectileToSpawn[4]);
            newArrow.transform.position = GameManager.Player.CurrentPosition();
            newArrow.gameObject.SetActive(true);
            // Random.Range gets int arguments, so the max is exclusive: with rotationValue 20 the
            // turn is a whole number from −20 to 19 degrees.
            newArrow.Init(pSpellObject, dir.Rotate(Random.Range(-rotationValue, rotationValue)), stats.Friction, stats.FrictionChangeSpeed, stats.LivingTime,
                 stats.KnockBack, stats.OnGround, stats.FreezeRotation, stats.Spell, stats.DelayedTimer, true);
        }
        // Below three stacks each activation spawns one copy until amount reaches 0, so 2 stacks
        // gives three copies over three activations.
        if (amount > 0)
        {
            amount--;
            Vector2 dir = referenceProj.Velocity;
            PlayerProjectile newArrow = Instantiate(playerProjectileToSpawn[4]);
            newArrow.transform.position = GameManager.Player.CurrentPosition();
            newArrow.gameObject.SetActive(true);
            newArrow.Init(pSpellObject, dir.Rotate(Random.Range(-rotationValue, rotationValue)), stats.Friction, stats.FrictionChangeSpeed, stats.LivingTime,
                 stats.KnockBack, stats.OnGround, stats.FreezeRotation, stats.Spell, stats.DelayedTimer, true);
        }
    }

    void OnEnable()
    {
        // The Unity object check is false before Start has set pSpellObject, and Start subscribes
        // for that case, so this re-arms Spawn on later enables.
        if (pSpellObject)
        {
            pSpellObject.OnFirstProjectileSpawned += Spawn;
            // Resets the StoneBarrage countdown for the next use.
            amount = combinationAmount + 1;
        }
    }

    void Spawn(PlayerProjectile referenceProj)
    {
        // Removing the handler first makes Spawn answer only the first projectile; OnEnable adds
        // it again.
        pSpellObject.OnFirstProjectileSpawned -= Spawn;

        // Every copy takes this velocity as its base direction before the random turn.
        Vector2 dir = referenceProj.Velocity;

        switch (spell.Spell)
        {
            // Spells not listed get no copies, though the handler has already removed itself
            // above.
            default:
                break;
            case SpellEnum.Fireball:
                // Mana must cover ResourceCost plus stacks squared; if it does not, no copies are
                // made and nothing is charged. Otherwise the loop makes combinationAmount + 1
                // copies, so 3 at two stacks.
                if (GameManager.Player.CurrentMana >= SpellInfoManager.Instance.AllSpellObjects.Find(s => s.Spell == spell.Spell).ResourceCost + combinationAmount * combinationAmount)
                {
                    int manaCost = SpellInfoManager.Instance.AllSpellObjects.Find(s => s.Spell == spell.Spell).ResourceCost + combinationAmount * combinationAmount;
                    GameManager.Player.CurrentMana -= manaCost;
                    GameManager.ObjectBuilder.BuildFlyingLabelText(GameManager.Player.transform.position, "- " + manaCost, PlayerCasting.Instance.Mana);
                    for (int i = 0; i < combinationAmount + 1; i++)
                    {
                        PlayerProjectile newArrow = Instantiate(playerProjectileToSpawn[0]);
                        newArrow.transform.position = GameManager.Player.CurrentPosition();
                        newArrow.gameObject.SetActive(true);
                        newArrow.Init(pSpellObject, dir.Rotate(Random.Range(-rotationValue, rotationValue)), stats.Friction, stats.FrictionChangeSpeed, stats.LivingTime,
                         stats.KnockBack, stats.OnGround, stats.FreezeRotation, stats.Spell, stats.DelayedTimer, true);
                    }
                }
                break;
            case SpellEnum.MagmaShot:
                if (GameManager.Player.CurrentMana >= SpellInfoManager.Instance.AllSpellObjects.Find(s => s.Spell == spell.Spell).ResourceCost + combinationAmount * combinationAmount)
                {
                    int manaCost = SpellInfoManager.Instance.AllSpellObjects.Find(s => s.Spell == spell.Spell).ResourceCost + combinationAmount * combinationAmount;
                    GameManager.Player.CurrentMana -= manaCost;
                    GameManager.ObjectBuilder.BuildFlyingLabelText(GameManager.Player.transform.position, "- " + manaCost, PlayerCasting.Instance.Mana);
                    for (int i = 0; i < combinationAmount + 1; i++)
                    {
                        PlayerProjectile newArrow = Instantiate(playerProjectileToSpawn[1]);
                        newArrow.transform.position = GameManager.Player.CurrentPosition();
                        newArrow.gameObject.SetActive(true);
                        newArrow.Init(pSpellObject, dir.Rotate(Random.Range(-rotationValue, rotationValue)), stats.Friction, stats.FrictionChangeSpeed, stats.LivingTime,
                         stats.KnockBack, stats.OnGround, stats.FreezeRotation, stats.Spell, stats.DelayedTimer, true);
                    }
                }
                break;
            case SpellEnum.BloodDart:
                // BloodDart pays with health through TakeDamage instead of mana, using the same
                // cost formula, and shows no label.
                if (GameManager.Player.CurrentHealth >= SpellInfoManager.Instance.AllSpellObjects.Find(s => s.Spell == spell.Spell).ResourceCost + combinationAmount * combinationAmount)
                {
                    GameManager.Player.TakeDamage(SpellInfoManager.Instance.AllSpellObjects.Find(s => s.Spell == spell.Spell).ResourceCost + combinationAmount * combinationAmount);
                    for (int i = 0; i < combinationAmount + 1; i++)
                    {
                        PlayerProjectile newArrow = Instantiate(playerProjectileToSpawn[2]);
                        newArrow.transform.position = GameManager.Player.CurrentPosition();
                        newArrow.gameObject.SetActive(true);
                        newArrow.Init(pSpellObject, dir.Rotate(Random.Range(-rotationValue, rotationValue)), stats.Friction, stats.FrictionChangeSpeed, stats.LivingTime,
                         stats.KnockBack, stats.OnGround, stats.FreezeRotation, stats.Spell, stats.DelayedTimer, true);
                    }
                }
                break;
            case SpellEnum.IceShards:
                if (GameManager.Player.CurrentMana >= SpellInfoManager.Instance.AllSpellObjects.Find(s => s.Spell == spell.Spell).ResourceCost + combinationAmount * combinationAmount)
                {
                    int manaCost = SpellInfoManager.Instance.AllSpellObjects.Find(s => s.Spell == spell.Spell).ResourceCost + combinationAmount * combinationAmount;
                    GameManager.Player.CurrentMana -= manaCost;
                    GameManager.ObjectBuilder.BuildFlyingLabelText(GameManager.Player.transform.position, "- " + manaCost, PlayerCasting.Instance.Mana);
                    for (int i = 0; i < combinationAmount + 1; i++)
                    {
                        PlayerProjectile newArrow = Instantiate(playerProjectileToSpawn[3]);
                        newArrow.transform.position = GameManager.Player.CurrentPosition();
                        newArrow.gameObject.SetActive(true);
                        newArrow.Init(pSpellObject, dir.Rotate(Random.Range(-rotationValue, rotationValue)), stats.Friction, stats.FrictionChangeSpeed, stats.LivingTime,
                         stats.KnockBack, stats.OnGround, stats.FreezeRotation, stats.Spell, stats.DelayedTimer, true);
                    }
                }
                break;
        }
    }
}
