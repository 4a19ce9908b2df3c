/*
 * Runs a loading screen that shows a random tip while pooled enemies, spawn effects and spells for
 * the active challenge are each spawned and returned once before play. Awake subscribes to
 * active-scene changes. When the Loading scene becomes active, the Prewarm coroutine starts on the
 * GameManager singleton and the handler unsubscribes itself. Prewarm handles one wave and one
 * spell slot per frame, then sets DonePrewarming. Update waits for both that flag and the
 * countdown before it shows the arrow and lets any input move to the Arena scene.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Prewarmer : MonoBehaviour {

    /// <summary>
    /// Minimum time in seconds before the player may move on. Update counts it down every frame,
    /// independent of how far prewarming has got.
    /// </summary>
    [SerializeField] private float warmUpTimer = 3;
    [SerializeField] private List<Enemy> prewarmedEnemiesForSpringBoss;
    [SerializeField] private List<Enemy> prewarmedEnemiesForSummerBoss;
    [SerializeField] private List<Enemy> prewarmedEnemiesForFallBoss;
    [SerializeField] private List<Enemy> prewarmedEnemiesForWinterBoss;
    [SerializeField] private List<Enemy> prewarmedEnemiesForBloodBoss;
    [SerializeField] private EnemySpawnFade enemySpawnPrefab;
    [SerializeField] private Text hintText;
    [SerializeField] private GameObject moveOnArrow;
    /// <summary>
    /// Set only at the end of Prewarm. Together with warmUpTimer it gates the move-on arrow and the
    /// input check in Update.
    /// </summary>
    internal bool DonePrewarming = false;

    private void Awake()
    {
        SceneManager.activeSceneChanged += OnSceneChanged;
        
        // Random.Range with int arguments excludes the upper bound, so the tip index is 1 to 10.
        hintText.text = ReplacePlaceholders(TutorialManager.Instance.ShowTip(Random.Range(1, 11)));
    }

    private void OnSceneChanged(Scene arg0, Scene arg1)
    {
        if (arg1.name == "Loading")
        {
            // The coroutine runs on the GameManager instance rather than on this component.
            // Unsubscribing right after means only one prewarm pass is started.
            UnitySingleton<GameManager>.Instance.StartCoroutine(Prewarm());
            SceneManager.activeSceneChanged -= OnSceneChanged;
        }
    }
    
    private void Update()
    {
        warmUpTimer -= Time.deltaTime;

        if (warmUpTimer <= 0 && DonePrewarming)
        {
            moveOnArrow.SetActive(true);
            // With a device, either a device button or Input.anyKey triggers the transition.
            // Without a device, only Input.anyKey is checked. This check repeats every frame while
            // input is held.
            if (PlayerActions.Instance.Device != null) {
                if (PlayerActions.Instance.Device.AnyButtonIsPressed)
                {
                    PressAnyKey();
                }
                else if (Input.anyKey)
                {
                    PressAnyKey();
                }
            }
            else
            {
                if (Input.anyKey)
                {
                    PressAnyKey();
                }
            }
        }
    }

    private void PressAnyKey()
    {
        UnitySingleton<GameManager>.Instance.SceneTransition("Arena", true, 2f);
    }

    /// <summary>
    /// Each spawn followed by a despawn puts ready instances into the pool. spellSpot and waveVal
    /// advance together, one step per frame.
    /// </summary>
    IEnumerator Prewarm() {
        int spellSpot = 0;
        int waveVal = 0;

        var enemyList = new List<Enemy>();
        var spawnList = new List<EnemySpawnFade>();
        // Spawns one spawn-fade effect per spawn entry of the first wave, all at once. This reads
        // Waves[0], so the challenge needs at least one wave.
        for (var i = 0; i < UnitySingleton<GameManager>.Instance.ActiveChallenge.Waves[0].Spawns.Length; i++) {
            spawnList.Add(UnityObjectPool.Spawn(enemySpawnPrefab, false, true, true));
        }

        for (var i = 0; i < spawnList.Count; i++) {
            UnityObjectPool.Despawn(spawnList[i], false);
        }

        spawnList.Clear();

        // Runs only when an arch spell is equipped and it has a destructer prefab. One destructer
        // is spawned per spawn entry of the first wave, since waveVal is still 0 here.
        if (SpellbarManager.Instance.SpellBar.HasArchSpell)
        {
            if (SpellbarManager.Instance.SpellBar.ActiveArchSpell.SpellPrefab.DestructerPrefab != null)
            {
                var destructerList = new List<ArchSpellEffectDestructer>();
                for (var i = 0;
                     i < UnitySingleton<GameManager>.Instance.ActiveChallenge.Waves[waveVal].Spawns.Length;
                     i++)
                {
                    destructerList.Add(
                        UnityObjectPool.Spawn(SpellbarManager.Instance.SpellBar.ActiveArchSpell.SpellPrefab
                            .DestructerPrefab, true, false, true));
                }

                for (var i = 0; i < destructerList.Count; i++)
                {
                    UnityObjectPool.Despawn(destructerList[i], false);
                }

                destructerList.Clear();
            }
        }
        
        // For boss challenges, every prefab in the season's list is spawned twice. For example, a
        // list of 3 yields 6 instances.
        if (UnitySingleton<GameManager>.Instance.ActiveChallenge.IsBossChallenge) {
            switch (UnitySingleton<GameManager>.Instance.ActiveChallenge.Season) {
                case Season.Spring:
                    for (var i = 0; i < 2; i++) {
                        for (var j = 0; j < prewarmedEnemiesForSpringBoss.Count; j++) {
                            enemyList.Add(UnityObjectPool.Spawn(prewarmedEnemiesForSpringBoss[j], true, true, true));
                        }
                    }
                    break;
                case Season.Summer:
                    for (var i = 0; i < 2; i++) {
                        for (var j = 0; j < prewarmedEnemiesForSummerBoss.Count; j++) {
                            enemyList.Add(UnityObjectPool.Spawn(prewarmedEnemiesForSummerBoss[j], true, true, true));
                        }
                    }
                    break;
                case Season.Fall:
                    for (var i = 0; i < 2; i++) {
                        for (var j = 0; j < prewarmedEnemiesForFallBoss.Count; j++) {
                            enemyList.Add(UnityObjectPool.Spawn(prewarmedEnemiesForFallBoss[j], true, true, true));
                        }
                    }
                    break;
                case Season.Winter:
                    for (var i = 0; i < 2; i++) {
                        for (var j = 0; j < prewarmedEnemiesForWinterBoss.Count; j++) {
                            enemyList.Add(UnityObjectPool.Spawn(prewarmedEnemiesForWinterBoss[j], true, true, true));
                        }
                    }
                    break;
                case Season.Blood:
                    for (var i = 0; i < 2; i++) {
                        for (var j = 0; j < prewarmedEnemiesForBloodBoss.Count; j++) {
                            enemyList.Add(UnityObjectPool.Spawn(prewarmedEnemiesForBloodBoss[j], true, true, true));
                        }
                    }
                    break;
            }

            // Clearing the list only drops the references; it does not despawn the boss-season
            // instances.
            enemyList.Clear();
        }

        // Walks waves and spell slots in lockstep, and the shorter sequence simply stops
        // contributing. For example, 3 waves and 5 spells take 5 iterations: waves are handled in
        // the first 3 and spells in all 5.
        while (waveVal < UnitySingleton<GameManager>.Instance.ActiveChallenge.Waves.Length
            || spellSpot < SpellbarManager.Instance.SpellBar.ActiveSpells.Count) {
            if (waveVal < UnitySingleton<GameManager>.Instance.ActiveChallenge.Waves.Length) {
                enemyList.Clear();
                for (var i = 0; i < UnitySingleton<GameManager>.Instance.ActiveChallenge.Waves[waveVal].Spawns.Length; i++) {
                    enemyList.Add(UnityObjectPool.Spawn(UnitySingleton<GameManager>.Instance.ActiveChallenge.Waves[waveVal].Spawns[i].EnemyPrefab, true, true, true));
                }

                // Only enemies whose started flag is set are despawned here. The others remain
                // spawned until ClearEnemiesInArena runs after the loop.
                for (var i = 0; i < enemyList.Count; i++) {
                    if (enemyList[i].started) {
                        UnityObjectPool.Despawn(enemyList[i], true);
                    }
                }
            }
            
            if (spellSpot < SpellbarManager.Instance.SpellBar.ActiveSpells.Count) {
                var spellList = new List<SpellObject>();
                // Prewarms five instances of the current slot's spell object. The SFX bus is
                // stopped after each one so that prewarming leaves no spell sounds playing.
                for (var j = 0; j < 5; j++) {
                    spellList.Add(SpellbarManager.Instance.SpellBar.ActiveSpells[spellSpot].PrewarmSpellObject());
                    MasterAudio.StopBus("SFX");
                }
                for (var j = 0; j < spellList.Count; j++) {
                    UnityObjectPool.Despawn(spellList[j], true);
                }
            }

            waveVal++;
            spellSpot++;

            // Breaking here skips the yield after the final iteration. As a result, DonePrewarming
            // is set in the same frame that the last wave or spell is processed.
            if (waveVal >= UnitySingleton<GameManager>.Instance.ActiveChallenge.Waves.Length && spellSpot >= SpellbarManager.Instance.SpellBar.ActiveSpells.Count) {
                break;
            }
            yield return null;
        }
        
        enemyList.Clear();
        
        // Removes enemies still left in the arena before the flag lets the player continue.
        UnitySingleton<GameManager>.Instance.ClearEnemiesInArena();

        DonePrewarming = true;
    }
    
    private string ReplacePlaceholders(string text)
    {
        // On a QWERTY layout, movement uses the WASD text and the potion keys are Q and E. Any
        // other layout uses the ZQSD text, the French potion text, and A and E.
        if (LocalizationKit.Instance.SelctedKeyboard == KeyboardSelections.QWERTY)
        {
            return text.Replace("{KeyboardMovement}", LocalizationKit.Instance[TextMarker.WASDKeyBoard])
                .Replace("{PotionConsume}", LocalizationKit.Instance[TextMarker.PotionConsumeButtonsNonFrench])
                .Replace("{HealthConsume}", "Q")
                .Replace("{ManaConsume}", "E");
        }
        return text.Replace("{KeyboardMovement}", LocalizationKit.Instance[TextMarker.ZQSDKeyboard])
            .Replace("{PotionConsume}", LocalizationKit.Instance[TextMarker.PotionConsumeButtonsFrench])
            .Replace("{HealthConsume}", "A")
            .Replace("{ManaConsume}", "E");
    }
}
