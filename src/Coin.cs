/*
 * A pooled coin pops out in a short arc when spawned, then any collider tagged CoinPickup pulls it
 * in, and it credits gold once within 1.6 units. The static coinList tracks coins that have
 * entered a pickup zone, so a sound plays when several are collected together. Coins go back to
 * the pool on player death and on scene load. OnSpawned and OnDespawned reset the pickup state and
 * manage the death subscription.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Coin : MonoBehaviour, IPoolableUnityObject
{
    /// <summary>
    /// Time in seconds when the coin will stop moving towards a player
    /// </summary>
    private float timer;

    private float speed;

    /// <summary>
    /// The force at which the coin will drop from it's enemy
    /// </summary>
    private Vector2 bonk;

    private int prefabID;
    private bool sceneBound;

    private bool startMoving;

    public static List<Coin> coinList = new List<Coin>();

    protected System.Action onPickUp;

    private GameObject player;

    private bool hasCollidedWithPlayer = false;

    private Rigidbody2D myBody;

    public GameObject GameObject
    {
        get { return this.gameObject; }
    }

    public int PrefabID
    {
        get { return prefabID; }
        set { prefabID = value; }
    }

    public bool SceneBound
    {
        get { return sceneBound; }
        set { sceneBound = value; }
    }

    #region Unity Callbacks

    private void Awake()
    {
        myBody = GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if (this.gameObject.activeSelf) UnityObjectPool.Despawn(this);
    }

    private void Update()
    {
        // For 0.4 seconds after spawning, the old velocity decays toward zero while bonk.y falls
        // from 0.4 by 3 per second, to about -0.8 at the end, turning the push from upward to
        // downward. The coin is then stopped and may be pulled in.
        if (timer > 0f)
        {
            timer -= Time.deltaTime;
            bonk.y -= Time.deltaTime * 3;

            myBody.velocity = Vector2.Lerp(myBody.velocity, Vector2.zero, Time.deltaTime) + bonk;
            if (timer <= 0f) myBody.velocity = Vector2.zero;
        }
        else
        {
            startMoving = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (collider2D.CompareTag("CoinPickup") && !coinList.Contains(this)) coinList.Add(this);
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("CoinPickup"))
        {
            player = collision.gameObject;
            if (startMoving)
            {
                // Move coin towards player
                transform.position = Vector2.MoveTowards(transform.Pos2D(), player.transform.Pos2D(), 12f * Time.deltaTime);
            }

            // Check if arrived
            if (Vector2.Distance(transform.Pos2D(), player.transform.Pos2D()) < 1.6f && !hasCollidedWithPlayer && onPickUp == null)
            {
                AddCoinValue();
                hasCollidedWithPlayer = true;
                UnityObjectPool.Despawn(this);

                GameManager.Player.UpdateUI();
            }
            else if (Vector2.Distance(transform.Pos2D(), player.transform.Pos2D()) < 1.6f && !hasCollidedWithPlayer && onPickUp != null)
            {
                onPickUp();
                hasCollidedWithPlayer = true;
                AddCoinValue();
                GameManager.Player.UpdateUI();
                Destroy(this.gameObject);
            }
        }
    }

    #endregion

    #region Class Functions

    /// <summary>
    /// Adds the value of this coin to the player's gold and the gold statistic
    /// </summary>
    private void AddCoinValue()
    {
        // The value comes from substrings of the object name: GoldCoin is 15, SilverCoin 10 and
        // BrownCoin 5. A name matching none adds nothing, and each matching substring adds its
        // amount.
        if (this.gameObject.name.Contains("GoldCoin"))
        {
            PlayerInfo.Instance.CurrentGold += 15;
            UnitySingleton<SteamAchievements>.Instance.UpdateStat("GoldCount", 15);
        }
        if (this.gameObject.name.Contains("BrownCoin"))
        {
            PlayerInfo.Instance.CurrentGold += 5;
            UnitySingleton<SteamAchievements>.Instance.UpdateStat("GoldCount", 5);
        }
        if (this.gameObject.name.Contains("SilverCoin"))
        {
            PlayerInfo.Instance.CurrentGold += 10;
            UnitySingleton<SteamAchievements>.Instance.UpdateStat("GoldCount", 10);
        }
    }

    #endregion

    #region Object Pool Callbacks

    public void OnSpawned()
    {
        // Remove from list (if we are in that list) for amount of coins logic
        if (coinList.Contains(this)) coinList.Remove(this);

        hasCollidedWithPlayer = false;

        timer = 0.4f;
        bonk = new Vector2(0.01f, 0.4f);
        // Each axis gets a random offset of up to 2.5 plus bonk, so spawned coins scatter in
        // different directions.
        myBody.velocity = new Vector2(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f)) * 5 + bonk;

        // Register to despawn
        GameManager.Player.OnDeath += Despawn; 
    }
    /// <summary>
    /// Method to despawn coin through the object pool
    /// </summary>
    private void Despawn()
    {
        UnityObjectPool.Despawn(this);
    }

    /// <summary>
    /// The sound check runs before this coin is removed, so it plays when coinList holds three or
    /// more coins at despawn, possibly including this one.
    /// </summary>
    public void OnDespawned()
    {
        // Remove from list for despawned
        if (coinList.Count >= 3) MasterAudio.PlaySound("Powerup_Coin_Sound");
       
        if (coinList.Contains(this)) coinList.Remove(this);

        // Unregister despawn
        GameManager.Player.OnDeath -= Despawn;
    }

    #endregion
}
