/*
 * Trap effect that holds grounded enemies entering its trigger. It stops them and disables their
 * pathfinding, and on a chance roll pulls them toward its centre each frame with a sound. Once the
 * timer runs out it releases them. OnEnable resets all state so a pooled object can be reused.
 */
using DarkTonic.MasterAudio;
using System.Collections.Generic;
using UnityEngine;

public class Suction : SpellEffect
{
	#region Fields

	#region Inspector

	[SerializeField]
	private float suctionForce;

	[SerializeField]
	private float time;

	#endregion

	/// <summary>
	/// Counts down from time, but only while runTimer is set, which the first caught enemy does.
	/// </summary>
	private float timer;
	private List<Enemy> enemiesInRange = new List<Enemy>();
	/// <summary>
	/// Enemies released when the timer ends, kept free of duplicates. enemiesInRange is only
	/// tracked.
	/// </summary>
	private List<Enemy> enemiesToPull = new List<Enemy>();
	private bool runTimer, pullClose;

	#endregion

	#region Methods

	#region MonoBehaviour Callbacks
	private void OnEnable()
	{
		runTimer = false;
		timer = time;
		enemiesInRange.Clear();
		enemiesToPull.Clear();
		// Rolled once per enable. When it fails, enemies are held in place but not pulled.
		pullClose = Random.value <= chance;
		if (spell != null)
			transform.position = spell.transform.position;
	}
	private void OnDisable()
	{
		// A trap that ends before the time runs out lets go of the enemies it still holds, as the
		// end of the time would.
		timer = 0;
		Update();
	}
	private void Start()
	{
		transform.position = spell.transform.position;
	}

	private void Update()
	{
		if (runTimer)
		{
			timer -= Time.deltaTime;
			if (timer <= 0)
			{
				// Release: Catoblepas and Gullinbursti get a short 0.1 immobilize timer instead of
				// having pathfinding turned back on.
				foreach (Enemy e in enemiesToPull)
				{
					e.Character.CanMove = true;
					if (e.TargetMachine != MachineMarker.Catoblepas && e.TargetMachine != MachineMarker.Gullinbursti)
					{
						e.AIPath.canMove = true;
						e.AIPath.canSearch = true;
					}
					else
						e.ImmobilizedTimer = 0.1f;
				}
				// Both flags are cleared, so later frames neither pull nor release again. The
				// lists are only emptied by OnEnable.
				pullClose = false;
				runTimer = false;
			}
			if (pullClose && enemiesToPull.Count > 0)
			{
				if (!MasterAudio.IsSoundGroupPlaying("Suction_1"))
				{
					MasterAudio.PlaySound("Suction_1");
				}
				foreach (Enemy e in enemiesToPull)
				{
					// MoveTowards moves each enemy at most suctionForce × deltaTime and never past
					// the centre. For example, force 4 at 0.02 s moves 0.08 units.
					e.transform.position = Vector2.MoveTowards(e.transform.Pos2D(), this.transform.position, suctionForce * Time.deltaTime);
				}
			}
		}
	}
	private void OnTriggerEnter2D(Collider2D collision)
	{
		// Only solid colliders count. Dead or flying enemies and the five listed kinds are
		// ignored.
		if (!collision.isTrigger)
		{
			Enemy enemy;
			if ((enemy = collision.GetComponent<Enemy>()) != null&& enemy.ActiveState!=EnemyDeath.Instance && !enemy.IsFlying)
			{
				switch (enemy.TargetMachine)
				{
					case MachineMarker.Ashbel:
					case MachineMarker.Elymas:
					case MachineMarker.Neve:
					case MachineMarker.Parthax:
					case MachineMarker.Terrarian:
						return;
					default:
                        break;
                }
				// A new catch does not reset timer, so enemies caught later share the time that
				// remains.
				runTimer = true;
				enemiesInRange.Add(enemy);
				if (enemy.Character != null)
				{
					enemy.Character.CanMove = false;
					enemy.Stop();
				}
				if (!enemiesToPull.Contains(enemy))
					enemiesToPull.Add(enemy);
				enemy.AIPath.canMove = false;
				enemy.AIPath.canSearch = false;
				// Zeroing the Horizontal and Vertical parameters stops the walk animation of a
				// held enemy.
				Animator enemyAnimator = enemy.GetComponent<Animator>();
				enemyAnimator.SetFloat("Horizontal", 0);
				enemyAnimator.SetFloat("Vertical", 0);

			}
		}
	}

	private void OnTriggerExit2D(Collider2D collision)
	{
		if (!collision.isTrigger)
		{
			Enemy enemy;
			if ((enemy = collision.GetComponent<Enemy>()) != null&& enemy.ActiveState != EnemyDeath.Instance && !enemy.IsFlying)
			{
				enemiesInRange.Remove(enemy);
				if (!enemiesToPull.Contains(enemy))
					enemiesToPull.Remove(enemy);
			}
		}
	}

	#endregion

	#endregion
}
