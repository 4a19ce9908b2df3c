/*
 * Pooled marker sprite that follows the player in one of two modes and fades out when idle. In
 * direction mode it orbits the player at 1.8 units toward the last aim and hides after showTime
 * seconds without an aim change. Otherwise it stays put and, after showTime seconds without
 * moving, hides and snaps to the player. The pool interface exposes the prefab id and scene
 * binding, OnSpawned resets the timer, last position and alpha, and the marker despawns itself
 * whenever no player exists.
 */
using UnityEngine;

public class PoolableObject : MonoBehaviour, IPoolableUnityObject
{
    [SerializeField]
    private bool isIndicatingDirection;
    private int prefabID;
    private float showTimer;
    [SerializeField]
    private float showTime = 3;

    private bool sceneBound;

    private float orbitDistance = 1.8f;

    private Vector3 rotationAxis = new Vector3(0f, 0f, 1f);

    private SpriteRenderer spriter;

    /// <summary>
    /// Infinity means no earlier angle has been recorded yet.
    /// </summary>
    private float oldAngle = float.PositiveInfinity;
    private Vector3 oldPosition = Vector3.positiveInfinity;

    internal Rigidbody2D MyBody;

    public GameObject GameObject
    {
        get
        {
            // Unity's overloaded == treats a destroyed component as null, so a destroyed marker
            // yields null instead of its GameObject.
            if (this == null)
            {
                return null;
            }
            return gameObject;
        }
    }

    public int PrefabID
    {
        get
        {
            return prefabID;
        }
        set
        {
            prefabID = value;
        }
    }

    public bool SceneBound
    {
        get
        {
            return sceneBound;
        }
        set
        {
            sceneBound = value;
        }
    }

    private void Awake()
    {
        spriter = GetComponent<SpriteRenderer>();
        MyBody = GetComponent<Rigidbody2D>();
    }

    public void OnDespawned()
    {
    }

    /// <summary>
    /// Starts hidden at alpha 0 with a full timer and records the spawn position as the last
    /// position.
    /// </summary>
    public void OnSpawned()
    {
        if (this != null)
        {
            showTimer = showTime;

            oldPosition = transform.position;
            Color c = spriter.color;
            c.a = 0;
            spriter.color = c;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (GameManager.Player != null)
        {
            if (isIndicatingDirection == true)
            {
                // Adding 2π leaves the sine and cosine unchanged, so it only shifts the stored
                // angle value. For example, aim (0, 1) gives atan2 of π/2 and temp of about 7.85,
                // which places the marker at player + (0, 1.8).
                float angle = 2f * Mathf.PI;
                Vector2 distanceFromPlayer = GameManager.Player.transform.position;
                Vector2 playerAim = GameManager.Player.LastAim;

                var temp = Mathf.Atan2(playerAim.y, playerAim.x) + angle;

                // With no aim input, atan2(0, 0) would be 0, so the previous angle is reused and
                // the marker holds its place.
                if (playerAim == Vector2.zero && oldAngle != float.PositiveInfinity)
                {
                    temp = oldAngle;
                }

                float x = Mathf.Cos(temp) * orbitDistance + distanceFromPlayer.x;
                float y = Mathf.Sin(temp) * orbitDistance + distanceFromPlayer.y;

                // A factor of deltaTime × 50 reaches 1, and so the target, at 50 fps or slower; at
                // 60 fps it is about 0.83 per frame.
                transform.position = Vector2.Lerp(transform.position, new Vector2(x, y), Time.deltaTime * 50);

                Vector3 testRot = transform.rotation.eulerAngles;
                testRot.z = temp * Mathf.Rad2Deg + 90;
               
                transform.rotation = Quaternion.Euler(testRot);

                if (oldAngle == float.PositiveInfinity)
                {
                    oldAngle = temp;
                }

                // Compares angles exactly: any aim change shows the marker at full alpha and
                // restarts the timer, while an unchanged angle counts down showTime, then hides
                // the marker and restarts the timer.
                if (temp == oldAngle)
                {
                    showTimer -= Time.deltaTime;
                    if (showTimer <= 0)
                    {
                        showTimer = showTime;
                        Color c = spriter.color;
                        c.a = 0;
                        spriter.color = c;
                    }
                }
                else
                {
                    showTimer = showTime;
                    Color c = spriter.color;
                    c.a = 1;
                    spriter.color = c;
                }

                oldAngle = temp;
            }
            else
            {
                if (oldPosition == Vector3.positiveInfinity)
                {
                    oldPosition = transform.position;
                }

                // Once the timer expires here it is not reset, so a hidden, still marker is
                // snapped to the player every frame. Any other movement shows it again and
                // restarts the timer.
                if (oldPosition == transform.position)
                {
                    showTimer -= Time.deltaTime;
                    if (showTimer <= 0)
                    {
                        Color c = spriter.color;
                        c.a = 0;
                        spriter.color = c;
                        transform.position = GameManager.Player.transform.position;
                        oldPosition = transform.position;
                    }
                }
                else
                {
                    showTimer = showTime;
                    Color c = spriter.color;
                    c.a = 1;
                    spriter.color = c;
                }

                oldPosition = transform.position;
            }
        }
        else
        {
            // With no player present, the marker returns itself to the pool.
            UnityObjectPool.Despawn(this);
        }
    }
}
