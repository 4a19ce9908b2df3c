/*
 * Adds follow-up projectiles to four strike spells. Start hooks SpawnProjectiles onto the strike's
 * RuneEffects and picks the prefab whose name contains that spell's element word. Each time it
 * fires, with probability chance, it spawns two projectiles in opposite directions, or three when
 * combinationAmount is 3 or more. They start at the spell's position, and their damage and
 * lifetime grow with combinationAmount.
 */
using System.Collections.Generic;
using UnityEngine;

public class PostImpact : SpellEffect
{
	#region Inspector

	/// <summary>
	/// Base lifetime handed to each projectile's Init, which counts it down by Time.deltaTime.
	/// </summary>
	[SerializeField]
	private float livingTime;

	[SerializeField]
	private int projectileDamage;

	/// <summary>
	/// Added to damage once per combination step. The same product, integer-divided by 3, is added
	/// to lifetime.
	/// </summary>
	[SerializeField]
	private int extraForEachRune;

	/// <summary>
	/// Candidate prefabs matched by name substring. Find takes the first match, or null when none
	/// matches.
	/// </summary>
	[SerializeField]
	private List<PostImpactProjectile> projectilePrefabsForPostImpact;

	#endregion

	private PostImpactProjectile chosenProjectilePrefab;

	#region Methods

	#region MonoBehaviour Callbacks

	private void Start()
	{
		// Spells not listed subscribe nothing, so SpawnProjectiles never runs for them.
		switch (spell.Spell)
		{
			case SpellEnum.Meteor:
				((StrikeSpellObject)spell).RuneEffects += SpawnProjectiles;
				chosenProjectilePrefab = projectilePrefabsForPostImpact.Find(p => p.gameObject.name.Contains("Fire"));
				break;
			case SpellEnum.Lightningstrike:
				((StrikeSpellObject)spell).RuneEffects += SpawnProjectiles;
				chosenProjectilePrefab = projectilePrefabsForPostImpact.Find(p => p.gameObject.name.Contains("Static"));
				break;
			case SpellEnum.WinterFlame:
				((StrikeSpellObject)spell).RuneEffects += SpawnProjectiles;
				chosenProjectilePrefab = projectilePrefabsForPostImpact.Find(p => p.gameObject.name.Contains("Ice"));
				break;
			case SpellEnum.PillarOFLight:
				((StrikeSpellObject)spell).RuneEffects += SpawnProjectiles;
				chosenProjectilePrefab = projectilePrefabsForPostImpact.Find(p => p.gameObject.name.Contains("Light"));
				break;
		}
	}

	#endregion

	#region Normal Methods

	private void SpawnProjectiles()
    {
		if (Random.value <= chance)
		{
			// One random angle from 0 to 180 sets the first projectile's direction, and the others
			// are placed relative to it.
			float rotation = Random.Range(0f, 180f);
			if (combinationAmount < 3)
			{
				// The direction comes from the spell's own Pos2D vector passed through Rotate.
				// Init normalizes it, so only its direction matters.
				Vector2 initialVelocity = spell.transform.Pos2D().Rotate(rotation);
				PostImpactProjectile p = UnityObjectPool.Spawn(chosenProjectilePrefab, true, false, true);
				p.transform.position = spell.transform.position;
				// Damage is projectileDamage + extraForEachRune × combinationAmount. For example,
				// base 10, extra 4 and combination 2 give 18 damage, and lifetime gains 8 / 3 = 2
				// by integer division.
				p.Init(initialVelocity, projectileDamage + (extraForEachRune * combinationAmount), livingTime + ((extraForEachRune * combinationAmount) / 3));
				PostImpactProjectile p2 = UnityObjectPool.Spawn(chosenProjectilePrefab, true, false, true);
				p2.transform.position = spell.transform.position;
				// The second projectile gets the same vector through Rotate(180), with identical
				// damage and lifetime.
				p2.Init(initialVelocity.Rotate(180), projectileDamage + (extraForEachRune * combinationAmount), livingTime + ((extraForEachRune * combinationAmount) / 3));
			}
			else 
            {
				// At combinationAmount 3 or more, three projectiles go out: one at the rolled
				// vector and two through Rotate(120) and Rotate(240).
				Vector2 initialVelocity = spell.transform.Pos2D().Rotate(rotation);
				PostImpactProjectile p = UnityObjectPool.Spawn(chosenProjectilePrefab, true, false, true);
				p.transform.position = spell.transform.position;
				p.Init(initialVelocity, projectileDamage + (extraForEachRune * combinationAmount), livingTime + ((extraForEachRune * combinationAmount) / 3));
				PostImpactProjectile p2 = UnityObjectPool.Spawn(chosenProjectilePrefab, true, false, true);
				p2.transform.position = spell.transform.position;
				p2.Init(initialVelocity.Rotate(120), projectileDamage + (extraForEachRune * combinationAmount), livingTime + ((extraForEachRune * combinationAmount) / 3));
				PostImpactProjectile p3 = UnityObjectPool.Spawn(chosenProjectilePrefab, true, false, true);
				p3.transform.position = spell.transform.position;
				p3.Init(initialVelocity.Rotate(240), projectileDamage + (extraForEachRune * combinationAmount), livingTime + ((extraForEachRune * combinationAmount) / 3));
			}
		}
	}

	#endregion

	#endregion
}
