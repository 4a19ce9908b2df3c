/*
 * Serialized settings and runtime state for one enemy spell: which prefab to spawn, its
 * prerequisite type, casting time and aim jitter. Begin builds the prerequisite check on its first
 * call and marks it achieved on later calls; ReadyToCast combines that check with the cooldown, so
 * Begin must run before ReadyToCast is read. CastSpell spawns the prefab from the pool, restarts
 * the cooldown and initializes the spell by its type, and Update counts the cooldown down each
 * frame.
 */
using UnityEngine;

[System.Serializable]

public class SpellCast
{
    [SerializeField] private string spellName;
    [SerializeField] private EnemySpell spellPrefab;
    [SerializeField, Range(0, 25)] private float randomOffsetForStrikeOrTrapSpell = 0.1f;
    [SerializeField] internal Prerequisite prerequisite;
    [SerializeField, Tooltip("Look at the animations for this timer value")] internal float CastingTime;
    [SerializeField] internal MachineMarker target;

    internal EnemyCastPrerequisite Check;
    [System.NonSerialized] private bool begin = true; //Added since ScriptableObject are weird with data
    public float CooldownTimer { get; private set; }
    public SpellEnum Spell => spellPrefab.Spell;
    public float ImmobalizedTime => spellPrefab.ChannelingTime;
    public bool ReadyToCast => Check.GetAchievedPrerequisite() && CooldownTimer <= 0;


    //has been adapted in order to get rid of all the calls in the enemy behavior script.
    public void Begin(Enemy user)
    {
        if(begin == true)
        {
            begin = false;
            // A prerequisite value with no case here leaves Check null.
            switch (prerequisite)
            {
                case Prerequisite.StrikeCastPrerequisite:
                    Check = new StrikeCastPrerequisite(user);
                break;
                case Prerequisite.ProjectileCastPrerequisite:
                    Check = new ProjectileCastPrerequisite(user);
                break;
                case Prerequisite.SpawnCastPrerequisite:
                    Check = new SpawnCastPrerequisite(user);
                break;
                case Prerequisite.TrapCastPrerequisite:
                    Check = new TrapCastPrerequisite(user);
                break;
                case Prerequisite.ContinuatianCastPrerequisite:
                    Check = new ContinuatianCastPrerequisite(user);
                break;
                case Prerequisite.ArchCastPrerequisite:
                    Check = new ArchCastPrerequisite(user);
                break;
                case Prerequisite.FollowerPrerequisite:
                    Check = new FollowCastPrerequisite(user);
                break;
            }
        }
        else
        {
            // Later calls mark the existing check achieved, and do nothing if no check was made.
            if (Check != null)
            {
                Check.SetAchievedPrerequisite(true);
            }
        }
    }

    public SpellCast Clone()
    {
        // MemberwiseClone is shallow: the clone shares the prefab and Check references and copies
        // begin and the cooldown.
        return (SpellCast)MemberwiseClone();
    }

    public EnemySpell CastSpell(Vector2 currentPos, Vector2 targetPos, Enemy caster, Transform owner = null, bool useOffset = true)
    {
        // Unity's bool conversion is false for a missing or destroyed prefab, in which case
        // nothing spawns and null is returned.
        if (spellPrefab)
        {
            if (useOffset)
            {
                //add a little bit of randumness
                targetPos = new Vector2(targetPos.x +
                                                    Random.Range(-randomOffsetForStrikeOrTrapSpell, randomOffsetForStrikeOrTrapSpell), targetPos.y +
                                                    Random.Range(-randomOffsetForStrikeOrTrapSpell, randomOffsetForStrikeOrTrapSpell));
            }

            var s = UnityObjectPool.Spawn(spellPrefab, true, false, true);
            s.transform.position = currentPos;

            //When you launch a spells its timer refreshes
            CooldownTimer = s.Cooldown / 1.5f;

            //YES bad code.
            if (s.Spell == SpellEnum.FrostShield)
            {
                CooldownTimer = 8;
            }
            else if (s.Spell == SpellEnum.IceShards)
            {
                CooldownTimer = 1.5f;
            }
            if (s.Spell == SpellEnum.WinterFlame)
            {
                CooldownTimer = 4.5f;
            }
 
            if(s.Spell == SpellEnum.HailStorm)
            {
                CooldownTimer = 4;
            }

            if(s.Spell == SpellEnum.BloodDart)
            {
                CooldownTimer = 1.4f;
            }

            // With offset, Init receives the direction from the cast position to the target;
            // without it, Init receives the target position itself. Either way the spell is
            // rotated to face that direction, for example (0, 1) gives 90 degrees.
            if (useOffset && s.SpellType == SpellType.Projectile)
            {
                s.Owner = owner;
                var projectileDirection = targetPos - currentPos;
                s.Init(projectileDirection, caster);
                //face seems to be required now for reasons behind me.
                var angle = s.transform.rotation.eulerAngles;
                angle.z = Mathf.Atan2(projectileDirection.y, projectileDirection.x) * Mathf.Rad2Deg;
                s.transform.rotation = Quaternion.Euler(angle);
            }
            else if (s.SpellType == SpellType.Projectile)
            {
                s.Init(targetPos, caster);
                s.Owner = owner;

                var projectileDirection = targetPos - currentPos;

                //face seems to be required now for reasons behind me.
                var angle = s.transform.rotation.eulerAngles;
                angle.z = Mathf.Atan2(projectileDirection.y, projectileDirection.x) * Mathf.Rad2Deg;
                s.transform.rotation = Quaternion.Euler(angle);
            }
            else // SpellType == None, Strike or Trap
            {
                // Non-projectile spells are initialized with the target position, jittered when
                // useOffset is set.
                s.Init(targetPos, caster);
            }

            UnitySingleton<GameManager>.Instance.AddEnemySpell(s);
            return s;
        }

        return null;
    }
    /// <summary>
    /// Update spell cooldown
    /// </summary>
    public void Update()
    {
        //Reduce Cooldown !
        if (CooldownTimer >= 0)
        {
            CooldownTimer -= Time.deltaTime;
        }
    }

}
