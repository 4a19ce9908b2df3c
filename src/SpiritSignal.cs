/*
 * Channels a light attack around the player. Awake spawns a shield and a head light as children of
 * the player and flags living enemies. Update holds the player immobile and invincible every frame
 * until effectTime runs out, then removes both children and releases the player. Particles from
 * this object's system damage any enemies they hit.
 */
using DarkTonic.MasterAudio;
using UnityEngine;


public class SpiritSignal : ArchSpell
{
    #region Variables
    #region Prefabs
    [SerializeField] private GameObject playerShield;
    [SerializeField] private GameObject headLight;
    [SerializeField] private Material hitEffect;
    private GameObject _playerShieldPrefab;
    private GameObject _headLightPrefab;
    #endregion


    #region UI/Misc
    #endregion
    #endregion


    #region KeyFunctions

    private void Awake()
    {
        if (!Singleton.IsApplicationClosing)
        {
            transform.position = GameManager.Player.transform.Pos2D();
            // Both visuals are parented to the player, and their local positions are set again
            // after spawning, so each offset is relative to the player.
            _playerShieldPrefab = Instantiate(playerShield, new Vector3(0, 0, 0), Quaternion.identity, GameManager.Player.transform);
            _playerShieldPrefab.transform.localPosition = new Vector3(0, 0, 0);

            _headLightPrefab = Instantiate(headLight, new Vector3(0, 0.5f, 0), Quaternion.identity, GameManager.Player.transform);
            _headLightPrefab.transform.localPosition = new Vector3(0, 0.5f, 0);

            for (int i = 0; i < GameManager.Instance.EnemiesInArena.Count; i++)
            {
                if (GameManager.Instance.EnemiesInArena[i].ActiveState != EnemyDeath.Instance)
                {
                    GameManager.Instance.EnemiesInArena[i].AffectedByArchSpell = true;
                }
            }
        }

    }

    private void Update()
    {
        effectTime -= Time.deltaTime;
        // These values are reapplied every frame, so any change made elsewhere lasts at most one
        // frame while the effect runs.
        GameManager.Player.ImmobileTimer = Mathf.Infinity;
        GameManager.Player.InvincibleTimer = Mathf.Infinity;
        GameManager.Player.MachineInstance.ChangeState(PlayerImmobile.Instance, GameManager.Player);
        GameManager.Player.SpriteRenderer.color = Color.white;
        if (effectTime <= 0)
        {
            Destroy(_playerShieldPrefab);
            Destroy(_headLightPrefab);
            Destroy(gameObject);
            // Destroy is deferred to the end of the frame, so these resets still run after it.
            GameManager.Player.ImmobileTimer = 0;
            GameManager.Player.InvincibleTimer = 0;
            GameManager.Player.SpriteRenderer.color = Color.white;
        }
    }

    private void OnParticleCollision(GameObject otherGameObject)
    {
        Rigidbody2D coll = otherGameObject.GetComponent<Rigidbody2D>();
        if (coll == null)
        {
            return;
        }

        // Any particle hit on an object with a Rigidbody2D swaps this system's material to
        // hitEffect, even when that object is not an enemy.
        GetComponent<ParticleSystemRenderer>().material = hitEffect;

        if (coll.GetComponent<Enemy>() == null)
        {
            return;
        }

        coll.GetComponent<Enemy>().TakeDamage(Damage, new[] { SpellElement.Light });

        // The sound group starts only when it is not already playing, so rapid hits do not stack
        // the sound.
        if (!MasterAudio.IsSoundGroupPlaying("Spirit_Call_Damage_1"))
        {
            MasterAudio.PlaySound("Spirit_Call_Damage_1");
        }
    }
    #endregion

}
