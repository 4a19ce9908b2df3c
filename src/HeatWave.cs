/*
 * Runs a timed sequence around the player. Start spawns an opening effect, locks the player in the
 * immobile state indefinitely and flags living enemies. After timeBeforeSpawnEffect seconds a
 * damaging fire effect spawns once and the player becomes invincible. After a further
 * timeBeforeTornado seconds a tornado spawns, the player is released, the enemy flags are cleared
 * and the spell destroys itself. For example, values of 1 and 2 put the fire at about 1 s and the
 * tornado at about 3 s.
 */
using UnityEngine;


public class HeatWave : ArchSpell
{
    #region Variables
    #region Prefabs
    #endregion

    [SerializeField] private FireSpawnDamage tornadoSpawnEffect;
    [SerializeField] private float timeBeforeSpawnEffect;
    [SerializeField] private RandomTornadoMovement tornadao;
    [SerializeField] private float timeBeforeTornado;
    [SerializeField] private GameObject firstTimesuction;
    private bool _spawnEffect;
    #region UI/Misc
    private float screenEffectTimer;
    #endregion
    #endregion


    #region KeyFunctions

    void Start()
    {
        if (!Singleton.IsApplicationClosing)
        {
            Instantiate(firstTimesuction, GameManager.Player.transform.position, Quaternion.identity);
            
            GameManager.Player.ImmobileTimer = Mathf.Infinity;
            GameManager.Player.MachineInstance.ChangeState<PlayerImmobile>(GameManager.Player);
            for (int i = 0; i < GameManager.Instance.EnemiesInArena.Count; i++)
            {
                if (GameManager.Instance.EnemiesInArena[i].ActiveState != EnemyDeath.Instance)
                {
                    GameManager.Instance.EnemiesInArena[i].AffectedByArchSpell = true;
                }
            }
        }
    }
    void Update()
    {
        timeBeforeSpawnEffect -= Time.deltaTime;
        if (timeBeforeSpawnEffect <= 0)
        {
            // This branch is entered every frame once the first countdown ends, so _spawnEffect
            // limits the fire spawn to one instance.
            if (!_spawnEffect)
            {
                _spawnEffect = true;
                FireSpawnDamage fireSpawn = Instantiate(tornadoSpawnEffect, GameManager.Player.transform.position, Quaternion.identity);
                fireSpawn.Init(Damage);
                // The invincibility covers the wait until the tornado.
                GameManager.Player.InvincibleTimer = timeBeforeTornado;
            }
            timeBeforeTornado -= Time.deltaTime;
        }
        
        // This check runs every frame, so a timeBeforeTornado of zero or less spawns the tornado
        // on the first Update.
        if (timeBeforeTornado <= 0)
        {
                RandomTornadoMovement fireSpawn = Instantiate(tornadao, GameManager.Player.transform.position, Quaternion.identity);
                fireSpawn.Init(Damage);
            GameManager.Player.ImmobileTimer = 0;
            for (int i = 0; i < GameManager.Instance.EnemiesInArena.Count; i++)
            {
                if (GameManager.Instance.EnemiesInArena[i].ActiveState != EnemyDeath.Instance)
                {
                    GameManager.Instance.EnemiesInArena[i].AffectedByArchSpell = false;
                }
            }
            Destroy(gameObject);
        }


       
    }
    #endregion
}
