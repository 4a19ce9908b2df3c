/*
 * Gives a strike spell a chance to fire a second copy of itself. Start hooks Double onto the
 * spell's RuneEffects and picks the prefab from strikePrefabs that matches the spell's SpellEnum.
 * Each time RuneEffects fires, Double rolls against chance and works out a mana cost. If the
 * player can pay, it spawns the copy either at once or after a delay through SpawnDelayed. The
 * strike spell's IsDoubled flag is set once a copy spawns, and Double checks it so the spell is
 * not doubled again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script to Double the strike from a strike spell
/// </summary>
public class DoubleStrike : SpellEffect
{
    [SerializeField]
    float resourcePenalty;

    [SerializeField, Range(0, 1)]
    float chanceToCostZero = 0.5f;

    [SerializeField]
    float lessPenaltyForEachStack;

    [SerializeField]
    List<StrikeSpellObject> strikePrefabs;

    Enemy target;

    StrikeSpellObject strikeSpell;

    /// <summary>
    /// Only Meteor, Lightningstrike, WinterFlame and PillarOFLight set this; for any other spell it
    /// stays null.
    /// </summary>
    StrikeSpellObject chosenPrefab;

    void Start()
    {
        strikeSpell = (StrikeSpellObject)spell;
        strikeSpell.RuneEffects += Double;

        switch (spell.Spell)
        {
            case SpellEnum.Meteor:
                chosenPrefab = strikePrefabs.Find(p => p.Spell == SpellEnum.Meteor);
                break;
            case SpellEnum.Lightningstrike:
                chosenPrefab = strikePrefabs.Find(p => p.Spell == SpellEnum.Lightningstrike);
                break;
            case SpellEnum.WinterFlame:
                chosenPrefab = strikePrefabs.Find(p => p.Spell == SpellEnum.WinterFlame);
                break;
            case SpellEnum.PillarOFLight:
                chosenPrefab = strikePrefabs.Find(p => p.Spell == SpellEnum.PillarOFLight);
                break;
        }
    }

    void Double()
    {
        if (strikeSpell.IsDoubled)
            return;

        if (Random.value <= chance)
        {
            // The cost is the stat ResourceCost scaled by resourcePenalty minus
            // lessPenaltyForEachStack per stack, then truncated to int. For example, cost 20,
            // penalty 0.8 and 0.1 per stack at 2 stacks gives (int)(20 × 0.6) = 12. At three
            // stacks a second roll against chanceToCostZero can make it free.
            int resourceCost = 0;
            if (combinationAmount == 3)
            {
                if (Random.value <= chanceToCostZero)
                    resourceCost = 0;
                else
                    resourceCost = (int)(SpellInfoManager.Instance.StrikeStats.Find(s => s.Spell == spell.Spell).ResourceCost * (resourcePenalty - lessPenaltyForEachStack * combinationAmount));
            }
            else
                resourceCost = (int)(SpellInfoManager.Instance.StrikeStats.Find(s => s.Spell == spell.Spell).ResourceCost * (resourcePenalty - lessPenaltyForEachStack * combinationAmount));
            // The copy is spawned only if the player holds at least the cost; mana is taken after
            // the spawn has been started.
            if (GameManager.Player.CurrentMana >= resourceCost)
            {
                // These three spells run SpawnDelayed as a coroutine on GameManager.Instance, so
                // the wait belongs to that object rather than this component; Meteor spawns at
                // once.
                if (chosenPrefab.Spell == SpellEnum.Lightningstrike || chosenPrefab.Spell == SpellEnum.WinterFlame || chosenPrefab.Spell == SpellEnum.PillarOFLight)
                    GameManager.Instance.StartCoroutine(SpawnDelayed());
                else
                {
                    StrikeSpellObject NewMeteor = UnityObjectPool.Spawn(chosenPrefab, true);
                    NewMeteor.Init(new SpellCreationParams(GameManager.Player, GameManager.Player.transform.position, spell.transform.position, Vector2.zero));
                    NewMeteor.SpellObject = strikeSpell;
                    strikeSpell.IsDoubled = true;
                }
                if (resourceCost > 0)
                {
                    GameManager.Player.CurrentMana -= resourceCost;
                    GameManager.ObjectBuilder.BuildFlyingLabelText(GameManager.Player.transform.position, "- " + resourceCost, PlayerCasting.Instance.Mana);
                }
            }
        }
    }

    IEnumerator SpawnDelayed()
    {
        // Lightningstrike waits half a second, while WinterFlame and PillarOFLight wait one second
        // before the copy appears.
        if (chosenPrefab.Spell == SpellEnum.Lightningstrike)
            yield return new WaitForSeconds(0.5f);
        else
            yield return new WaitForSeconds(1);
        StrikeSpellObject NewMeteor = UnityObjectPool.Spawn(chosenPrefab, true);
        NewMeteor.Init(new SpellCreationParams(GameManager.Player, GameManager.Player.transform.position, spell.transform.position, Vector2.zero));
        NewMeteor.SpellObject = strikeSpell;
        strikeSpell.IsDoubled = true;

    }
}
