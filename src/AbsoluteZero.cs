/*
 * Freezes each enemy in the arena list for the spell's effect time, then clears the arch-spell
 * flag and removes itself. Awake places the object at the cursor. Start applies the freeze and
 * spawns the weather effect at the player. Update counts the inherited effectTime down to zero
 * before releasing enemies.
 */
using UnityEngine;

public class AbsoluteZero : ArchSpell
{
    private float screenEffectTimer = 0;

    [SerializeField]
    private GameObject weatherEffect = null;

    private void Awake()
    {
        transform.position = GameManager.Cursor.Position;
    }

    private void Start()
    {
        // Skipped while the application is closing, so no enemy is changed and no weather effect
        // is spawned during shutdown.
        if (Singleton.IsApplicationClosing == false)
        {
            for (int i = 0; i < UnitySingleton<GameManager>.Instance.EnemiesInArena.Count; i++)
            {
                if (UnitySingleton<GameManager>.Instance.EnemiesInArena[i].CurrentEffect != null)
                {
                    Destroy(UnitySingleton<GameManager>.Instance.EnemiesInArena[i].CurrentEffect.gameObject);
                }
                UnitySingleton<GameManager>.Instance.EnemiesInArena[i].ImmobilizedTimer = effectTime;
                UnitySingleton<GameManager>.Instance.EnemiesInArena[i].MachineInstance.ChangeState(EnemyFrozen.Instance, UnitySingleton<GameManager>.Instance.EnemiesInArena[i]);
                UnitySingleton<GameManager>.Instance.EnemiesInArena[i].AffectedByArchSpell = true;
            }

            Instantiate(weatherEffect, new Vector3(GameManager.Player.transform.position.x, GameManager.Player.transform.position.y, GameManager.Player.transform.position.z), Quaternion.identity);
        }
    }

    private void Update()
    {
        // effectTime is this instance's inherited field, so counting it down uses up the
        // configured duration; e.g. 5 seconds at 60 fps ends after about 300 frames.
        effectTime -= Time.deltaTime;
        if (effectTime <= 0)
        {
            for (int i = 0; i < UnitySingleton<GameManager>.Instance.EnemiesInArena.Count; i++)
            {
                // Enemies already in the death state keep their flag.
                if (UnitySingleton<GameManager>.Instance.EnemiesInArena[i].ActiveState != EnemyDeath.Instance)
                {
                    UnitySingleton<GameManager>.Instance.EnemiesInArena[i].AffectedByArchSpell = false;
                }
            }
            Destroy(gameObject);
        }
    }
}
