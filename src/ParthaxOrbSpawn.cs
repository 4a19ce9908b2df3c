/*
 * Additive state that spawns blood orbs around the Parthax boss at random positions that don't
 * repeat. Each spawn costs the boss health. Enter casts two orbs at once, and Execute adds one
 * more each time spawnTimer runs out, until the positions are used up or the orbs become
 * followers. MoveToFollowers turns the active orbs into followers that Execute rotates around the
 * boss, which also stops further spawning. ParthaxOrbPulse reads OrbsActive to pulse the orbs.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ParthaxOrbSpawn", menuName = "States/ParthaxOrbSpawn", order = 1)]
public class ParthaxOrbSpawn : EnemyStates, IAdditiveState<Enemy>
{
    [SerializeField] string stateName = "OrbSpawn";
    [SerializeField] SpellCast spell;
    [SerializeField] float spawnTime = 10;
    [SerializeField] Vector2[] positions;
    /// <summary>
    /// Orbs orbiting the boss. They also stay in OrbsActive, so ResetValues null-checks both lists.
    /// </summary>
    List<BloodOrb> followers = new List<BloodOrb>();
    /// <summary>
    /// Positions still free in this entry. Each spawn removes the one it used, so no spot is picked
    /// twice.
    /// </summary>
    List<Vector2> chosenPositions = new List<Vector2>();
    internal List<BloodOrb> OrbsActive = new List<BloodOrb>();

    float spawnTimer;

    public static ParthaxOrbSpawn Instance { get; private set; }

    public override void ResetValues()
    {
        for (int i = 0; i < OrbsActive.Count; i++)
        {
            if (OrbsActive[i] != null)
            {
                Destroy(OrbsActive[i].gameObject);
            }
        }

        for (int i = 0; i < followers.Count; i++)
        {
            if (followers[i] != null)
            {
                Destroy(followers[i].gameObject);
            }
        }

        OrbsActive.Clear();
        followers.Clear();
    }

    public override void Enter(Enemy user)
    {
        chosenPositions.Clear();
        spawnTimer = spawnTime;
        user.Anim.Play("CastTrapStrike");
        user.TakeDamage(40, new SpellElement[] { SpellElement.Blood }, SpellType.None, false);

        for (int i = 0; i < positions.Length; i++)
        {
            chosenPositions.Add(positions[i]);
        }

        // Needs at least two configured positions, because two are removed here.
        int random = Random.Range(0, chosenPositions.Count);
        Vector2 chosenPost = chosenPositions[random];
        chosenPositions.RemoveAt(random);
        OrbsActive.Add((BloodOrb)spell.CastSpell(user.transform.position, chosenPost, user, user.transform, true));

        random = Random.Range(0, chosenPositions.Count);
        chosenPost = chosenPositions[random];
        chosenPositions.RemoveAt(random);
        OrbsActive.Add((BloodOrb)spell.CastSpell(user.transform.position, chosenPost, user, user.transform, true));
    }

    public void MoveToFollowers(Enemy user)
    {
        for (int i = 0; i < OrbsActive.Count; i++)
        {
            followers.Add(OrbsActive[i]);
            // Hooks each orb's DespawnObject to the boss's ShouldTakeDamage event.
            user.ShouldTakeDamage += OrbsActive[i].DespawnObject;
        }
    }

    public override void Execute(Enemy user)
    {
        for (int i = 0; i < followers.Count; i++)
        {
            if (followers[i] != null)
            {
                // Passes the follower's index, the follower count and the boss transform.
                followers[i].Rotation(i, followers.Count, user.transform);
            }
        }

        // Spawning runs only while no orbs are followers and free positions remain.
        if (followers.Count == 0 && spawnTimer > 0 && chosenPositions.Count > 0)
        {
            spawnTimer -= Time.deltaTime;

            if (spawnTimer <= 0)
            {
                user.Anim.Play("CastTrapStrike");
                // Adds 0.8 seconds to the evaluator's WaitingTime for this cast.
                ParthaxCastEvaluator.Instance.WaitingTime += 0.8f;
                // The next delay grows with the orbs already out. With spawnTime 10 and two active
                // orbs it becomes 12 seconds, because the count is taken before the new orb is
                // added.
                spawnTimer = spawnTime + OrbsActive.Count;
                int random = Random.Range(0, chosenPositions.Count);
                Vector2 chosenPost = chosenPositions[random];
                chosenPositions.RemoveAt(random);
                OrbsActive.Add((BloodOrb)spell.CastSpell(user.transform.position, chosenPost, user, user.transform, true));
                user.TakeDamage(20, new SpellElement[] { SpellElement.Blood }, SpellType.None, false);
            }
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }

    public override void SetStateName()
    {
        StateName = stateName;
    }

    public override void SetStateType()
    {
        StateType = typeof(ParthaxOrbSpawn);
    }
}
