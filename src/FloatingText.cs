/*
 * Pooled floating text is thrown upward with a random sideways speed, pulled down by gravity and
 * returned to the pool after about one second. OnDespawned reseeds the launch, because Awake runs
 * only once per pooled instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour, IPoolableUnityObject
{
    #region Constants

    private const float SPEED_X_MAX = 28f;

    private const float SPEED_Y = 28f;

    private const float GRAVITY = 500f;

    [SerializeField]
    private float velMultiplier = 100f;

    #endregion

    #region Variables

    private int prefabID;

    private Text textMesh;

    private bool sceneBound;

    private float alpha = 1f;

    private Vector2 velocity;

    #endregion

    #region Properties

    public Text Text
    {
        get { return textMesh; }
    }

    public Color Color
    {
        set { textMesh.color = value; }
    }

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

    #endregion

    #region Unity Callbacks

    private void Awake()
    {
        textMesh = GetComponent<Text>();
        alpha = 1f;

        // With the default velMultiplier of 100, this gives up to 1400 sideways either way and
        // 2800 upward.
        velocity = new Vector2(Random.Range(-0.5f, 0.5f) * SPEED_X_MAX, SPEED_Y);
        velocity *= velMultiplier;
    }

    private void Update()
    {
        velocity += new Vector2(0f, -GRAVITY) * Time.deltaTime;
        transform.position += new Vector3(velocity.x * Time.deltaTime, velocity.y * Time.deltaTime);
        // alpha is only a one-second lifetime here and is not written to the text colour. With a
        // gravity of 500, the text is still rising at about 2300 when it despawns.
        alpha -= Time.deltaTime;
        if (alpha <= 0f) UnityObjectPool.Despawn(this);
    }

    #endregion

    #region Object Pool Callbacks

    public void OnSpawned()
    {
    }

    public void OnDespawned()
    {
        alpha = 1f;
        velocity = new Vector2(Random.Range(-0.5f, 0.5f) * SPEED_X_MAX, SPEED_Y);
        velocity *= velMultiplier;
    }

    #endregion
}
