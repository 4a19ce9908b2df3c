/*
 * Pooled projectile that moves straight at a constant speed and turns to face its velocity. It
 * stops when its lifetime runs out, when it touches a trigger tagged "Untagable", or when it hits
 * an Enemy, which takes its damage first. On stopping it hides its sprite, shows childObject and
 * disables itself. OnDespawned reverses this for reuse, and Init must be called after each spawn.
 */
using UnityEngine;

public class PostImpactProjectile : MonoBehaviour, IPoolableUnityObject
{
	#region Fields

	#region Inspector

	[SerializeField]
	private float speed;

	/// <summary>
	/// Shown in place of the sprite once the projectile has stopped.
	/// </summary>
	[SerializeField]
	private GameObject childObject;

	#endregion

	public GameObject GameObject
	{
		get 
		{ if (this == null || gameObject == null) 
                return null;
            return gameObject; 
		}
	}
	
	public int PrefabID { get; set; }
	public bool SceneBound { get; set; }
	private int damage;
	private float livingTime;
	private Vector2 velocity;

	private SpriteRenderer spriteRenderer;
	#endregion

	#region Methods

	#region Normal Methods

	public void Init(Vector2 velocity, int damage, float livingTime)
	{
		// Only the direction of the argument is kept, scaled to speed. A zero vector normalizes to
		// zero and leaves the projectile still.
		this.velocity = velocity.normalized;
		this.velocity *= speed;
		this.damage = damage;
		this.livingTime = livingTime;
	}

	#endregion

	#region MonoBehaviour Callbacks

	private void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
        livingTime -= Time.deltaTime;
        if (livingTime <= 0)
        {
			// The movement below still runs on the frame the lifetime ends. Disabling the
			// component stops Update from the next frame.
			GetComponent<SpriteRenderer>().enabled = false;
			childObject.SetActive(true);
			enabled = false;
        }
        Vector2 velocityToAdd = velocity * Time.deltaTime;
        transform.position += (Vector3)velocityToAdd;
        Vector3 rotation = transform.rotation.eulerAngles;
        rotation.z = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler(rotation);
    }

	private void OnTriggerEnter2D(Collider2D collision)
	{
		// Unity still delivers trigger events to a disabled behaviour, so this check keeps a
		// stopped projectile from dealing damage again.
		if (!enabled)
			return;
		if (collision.isTrigger && collision.gameObject.tag == "Untagable")
		{
			GetComponent<SpriteRenderer>().enabled = false;
			childObject.SetActive(true);
			enabled = false;
			return;
		}
		Enemy enemy;
		if ((enemy = collision.GetComponent<Enemy>()) != null)
		{
			// Passes damage with an element array holding one default value.
			enemy.TakeDamage(damage, new SpellElement[1], SpellType.Projectile, false);
			GetComponent<SpriteRenderer>().enabled = false;
			childObject.SetActive(true);
			enabled = false;
		}
	}

    #region Pooling

    public void OnSpawned()
	{

	}
	public void OnDespawned()
	{
		// Uses the renderer cached in Start, so it relies on Start having run before the first
		// despawn.
		spriteRenderer.enabled = true;
		childObject.SetActive(false);
        enabled = true;
    }

	#endregion

	#endregion

	#endregion
}
