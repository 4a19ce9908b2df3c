/*
 * Serves the enemy health bar prefab, the enemy UI canvas prefab and the list of EnemyInfo entries
 * through a static instance set by Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyInfoManager : ScriptableObjectManager {
    public static EnemyInfoManager Instance {
        get {
            return instance;
        }
    }

    public EnemyHealthBar HealthBarPrefab {
        get {
            return healthBarPrefab;
        }
    }
   [SerializeField]
    internal Canvas EnemyUICanvasPrefab;
    [SerializeField]
    private EnemyHealthBar healthBarPrefab;
    [SerializeField]
    private List<EnemyInfo> enemyInfos;
    private static EnemyInfoManager instance;


    /// <summary>
    /// Instance stays null until this runs.
    /// </summary>
    public override void Init() {
        instance = this;
    }

    /// <summary>
    /// Returns the first entry whose mark matches, or null if none does.
    /// </summary>
    public EnemyInfo GetInfo(MachineMarker mark) {
        return enemyInfos.Find(i => i.EnemyInfoMark == mark);
    }
}
