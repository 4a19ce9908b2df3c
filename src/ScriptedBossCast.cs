/*
 * An abstract base for scripted boss casts. Enter counts entries, roots the boss and places two
 * camera focus objects. It also shows a casting circle, halves the animation speed, turns off
 * BossCastingEvaluator and makes the boss immune. Execute counts down each entry in castTimers and
 * fires each spell once at a scripted position. enterCount chooses which set of positions is used.
 * When every entry has fired, the evaluator is turned back on and IsReadyToExit allows leaving.
 * Exit restores immunity, speed and the camera.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "BossCast", menuName = "States/BossCast", order = 1)]
public abstract class ScriptedBossCast : EnemyStates
{

    [SerializeField] protected CameraFocus focusPrefab;

    [SerializeField] private string stateName = "BossCast";

    [SerializeField] protected float spawnPointOffset = 0.5f;
    [SerializeField] private int copiesToSpawnOfEachEnemy = 2;
    /// <summary>
    /// Maps each spell to the seconds left before it is cast. A fired entry is set to infinity.
    /// </summary>
    protected Dictionary<SpellCast, float> castTimers = new Dictionary<SpellCast, float>();
    [SerializeField] protected List<SpellCast> castsForScriptedEffect;
    [SerializeField] protected List<VectorPack> positionsForScriptedEffects;

    /// <summary>
    /// Not serialized, so the count isn't saved into the asset.
    /// </summary>
    [System.NonSerialized] protected int castsCount;

    /// <summary>
    /// SpawnEnemies pairs these enemies with enemyPositions in sequence.
    /// </summary>
    [SerializeField] List<Enemy> enemiesFromSeason;
    [SerializeField] List<Vector2> enemyPositions;

    [System.NonSerialized]protected int enterCount;

    [SerializeField] private FadeOut circlePrefab;

    protected CameraFocus cf1;
    protected CameraFocus cf2;

    private FadeOut circleInstance;
    protected SpriteRenderer spriter;

    public override void ResetValues()
    {
        enterCount = 0;
    }

    public override void Enter(Enemy user)
    {
        // enterCount is 1-based after this line. Execute reads
        // positionsForScriptedEffects[enterCount - 1], so the third entry uses index 2.
        enterCount += 1;

        castsCount = 0;
        castTimers.Clear();

        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;


        if (focusPrefab != null)
        {

            cf1 = Instantiate(focusPrefab);
            cf1.transform.position = new Vector2(0, 14);

            cf2 = Instantiate(focusPrefab);
            cf2.transform.position = new Vector2(0, -14);


        }

        if (circleInstance == null)
        {
            // The circle is created once per asset and reused. Its parent is the boss that first
            // enters.
            circleInstance = Instantiate(circlePrefab, user.transform);
            circleInstance.transform.localPosition = new Vector2(0, -1.5f);
            switch (user.TargetMachine)
            {
                case MachineMarker.Terrarian:
                    circleInstance.transform.localPosition = new Vector2(0.12f, -1.8f);
                    break;
                case MachineMarker.Ashbel:
                    // Ashbel adds to the default offset: (0, -1.5) + (0.8, -0.14) gives (0.8,
                    // -1.64). Terrarian replaces the offset instead.
                    circleInstance.transform.localPosition += new Vector3(0.8f, -0.14f);
                    break;
                default:
                    break;
            }
        }
        // Exit multiplies the speed by 2 to undo this.
        user.Anim.speed /= 2;
        spriter = circleInstance.GetComponent<SpriteRenderer>();
        spriter.sortingLayerName = user.SpriteRenderer.sortingLayerName;
        circleInstance.Timer = 4f;
        circleInstance.gameObject.SetActive(true);
        user.MachineInstance.DeactivateAdditiveState<BossCastingEvaluator>(user);
        user.Anim.Play("CastTrapStrike");
        // Infinite immunity lasts until Exit sets it to 0.
        user.ImmuneTimer = float.PositiveInfinity;
    }

    protected void SpawnEnemies()
    {
        // max walks through enemyPositions in order. Two copies of three enemies need indices 0 to
        // 5, so the list needs at least copies × enemies entries.
        int max = 0;
        for (int j = 0; j < copiesToSpawnOfEachEnemy; j++)
        {
            for (int i = 0; i < enemiesFromSeason.Count; i++)
            {
                Enemy newEnemy = UnityObjectPool.Spawn<Enemy>(enemiesFromSeason[i], true, false, true);
                newEnemy.transform.position = enemyPositions[max];
                max += 1;
                newEnemy.SpriteRenderer.enabled = true;
            }
        }

    }

    public override void Execute(Enemy user)
    {
        if(spriter != null)
        {
            // Draws the circle one order below the boss.
            spriter.sortingOrder = user.SpriteRenderer.sortingOrder -1;
        }
        for (int i = 0; i < castTimers.Keys.Count; i++)
        {
            SpellCast key = castTimers.Keys.ElementAt(i);
            castTimers[key] -= Time.deltaTime;
            if (castTimers[key] <= 0)
            {
                castsCount += 1;
                // i picks the spawn position that matches this key's place in the Keys order. A
                // zero vector means the player's position is used.
                Vector2 spawnLocation = positionsForScriptedEffects[enterCount-1].SpawnPositions[i];

                if (spawnLocation == Vector2.zero)
                {
                    spawnLocation = GameManager.Player.transform.Pos2D();
                }
                // Each axis gets a random jitter within ±spawnPointOffset.
                key.CastSpell(user.transform.Pos2D(), spawnLocation + new Vector2(Random.Range(-spawnPointOffset, spawnPointOffset), Random.Range(-spawnPointOffset, spawnPointOffset)), user);
                // Infinity keeps the spell from firing again and from being counted twice.
                castTimers[key] = float.PositiveInfinity;
            }
        }

        // An empty castTimers gives 0 >= 0, so the cast ends on its first frame. Once the cast is
        // done, the activation is repeated every frame.
        if(castsCount >= castTimers.Count)
        {
            user.MachineInstance.ActivateAdditiveState<BossCastingEvaluator>(user);
        }
    }

    public override void Exit(Enemy user)
    {
        user.ImmuneTimer = 0.0f;
        user.Anim.speed *= 2;
        // Both focus objects must exist before either is destroyed.
        if (cf1 && cf2)
        {
            Destroy(cf1.gameObject);
            Destroy(cf2.gameObject);
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // This compares StateType rather than the instance.
        if (targetState.StateType == typeof(EnemyDeath) || targetState.StateType == typeof(EnemySpawning))
        {
            return true;
        }
        return castsCount >= castTimers.Count;
    }

    public override void SetStateType() { StateType = typeof(ScriptedBossCast); }
    public override void SetStateName() { StateName = stateName; }
}
