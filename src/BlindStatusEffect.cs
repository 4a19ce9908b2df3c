/*
 * Blinds an enemy and keeps a rune over its head. In Start, the blind takes over when the enemy
 * has no active status state, or when that state's EffectPriority number is larger than
 * EnemyBlind's. It then sets an immobilize time, switches the enemy's state machine to EnemyBlind,
 * replaces the enemy's current effect object with this one, and places itself above the enemy at a
 * height chosen by enemy kind. Otherwise it destroys itself when EnemyBlind's number is the larger
 * one. Update mirrors the rune each time the enemy turns.
 */
using UnityEngine;

public class BlindStatusEffect : StatusEffect
{
	#region Inspector

	/// <summary>
	/// Optional rune child. Every use is null-checked, so the effect still works when it is not
	/// set, and its x scale is mirrored to follow the target's facing.
	/// </summary>
	[SerializeField]
	private Transform runeOverHeadTransform;

	#endregion

	/// <summary>
	/// Sign of the target's x scale when last checked: 1 or -1. It stays 0 if the scale is exactly
	/// 0 at Start, and then the mirroring in Start multiplies the rune's x scale by 0.
	/// </summary>
	private int oldFlip;
	/// <summary>
	/// Height above the target where this object is placed. It is set per enemy kind in Start and
	/// stays 0 for kinds the switch does not list.
	/// </summary>
	private float yOffset;

	#region Methods

	#region MonoBehaviour Callbacks

	public void Start()
	{
		if (Target)
		{
			// A larger active EffectPriority number gives way to blind. For example, an active 3
			// against a blind 2 is replaced, while an active 1 is kept.
			if (Target.ActiveStatusState == null || Target.ActiveStatusState.EffectPriority > EnemyBlind.Instance.EffectPriority)
			{
				// Facing is read before the rune is mirrored, so Update's later comparisons start
				// from the facing at the time the blind was applied.
				if (Target.transform.localScale.x > 0)
                    oldFlip = 1;
				else if (Target.transform.localScale.x < 0)
					oldFlip = -1;
				// The enemy stays immobilized for the whole effect: totalTicks ticks of tickRate
				// each. For example, 5 ticks at 0.5 gives 2.5.
				Target.ImmobilizedTimer = totalTicks * tickRate;
				Target.MachineInstance.ChangeState(EnemyBlind.Instance, Target);
				// Each enemy keeps one effect object, so the previous one's game object is
				// destroyed before this one is registered.
				if (Target.CurrentEffect != null)
					Destroy(Target.CurrentEffect.gameObject);
				Target.CurrentEffect = this;
				if (runeOverHeadTransform != null)
				{
                    // Multiplying by the facing sign starts a rune on an enemy that faces -1
                    // already mirrored.
                    runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * oldFlip, runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);
                }
                // Each case sets both yOffset, which places this object, and the rune's local
                // position. They mostly agree, but FafnirianDragon places the object at 2 and the
                // rune at 1.5. Jotunn, Graven and WildHunt also shift the rune sideways by -0.5,
                // -0.16 and 0.4.
                switch (Target.TargetMachine)
                {
                    case MachineMarker.EarthGolem:
                        yOffset = 2.2f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 2.2f);
                        }
                        break;
                    case MachineMarker.EarthSlime:
                        yOffset = 1;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 1);
                        }
                        break;
                    case MachineMarker.EarthImp:
                        yOffset = 2;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 2);
                        }
                        break;
                    case MachineMarker.Venus:
                        yOffset = 1.6f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 1.6f);
                        }
                        break;
                    case MachineMarker.FafnirianDragon:
                        yOffset = 2;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 1.5f);
                        }
                        break;
                    case MachineMarker.FlameServant2:
                        yOffset = 1.8f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 1.8f);
                        }
                        break;
                    case MachineMarker.Gullinbursti:
                        yOffset = 1.8f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 1.8f);
                        }
                        break;
                    case MachineMarker.Surtr:
                        yOffset = 2.6f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 2.6f);
                        }
                        break;
                    case MachineMarker.CoilEel:
                        yOffset = 2f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 2);
                        }
                        break;
                    case MachineMarker.CoralTrickster:
                        yOffset = 2.5f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 2.5f);
                        }
                        break;
                    case MachineMarker.Medusozoa:
                        yOffset = 2.4f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 2.4f);
                        }
                        break;
                    case MachineMarker.YoungHafgufa:
                        yOffset = 3.8f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 3.8f);
                        }
                        break;
                    case MachineMarker.Bluecap:
                        yOffset = 2.22f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 2.22f);
                        }
                        break;
                    case MachineMarker.Catoblepas:
                        yOffset = 2.5f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 2.5f);
                        }
                        break;
                    case MachineMarker.Jotunn:
                        yOffset = 2.9f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(-0.5f, 2.9f);
                        }
                        break;
                    case MachineMarker.PolarChameleon:
                        yOffset = 1.77f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 1.77f);
                        }
                        break;
                    case MachineMarker.GhoulTree:
                        yOffset = 4.1f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 4.1f);
                        }
                        break;
                    case MachineMarker.Graven:
                        yOffset = 2.75f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(-0.16f, 2.75f);
                        }
                        break;
                    case MachineMarker.RedMistRaven:
                        yOffset = 3.4f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0, 3.4f);
                        }
                        break;
                    case MachineMarker.WildHunt:
                        yOffset = 1.45f;
                        if (runeOverHeadTransform != null)
                        {
                            runeOverHeadTransform.localPosition = new Vector2(0.4f, 1.44f);
                        }
                        break;
                }
                // The position is set once here, from the target's world position. For example, a
                // Surtr at (4, 1, 0) puts this object at (4, 3.6, 0).
                transform.position = new Vector3(Target.transform.position.x, Target.transform.position.y + yOffset, Target.transform.position.z);
                // Returning keeps the self-destroy check below for the case where the blind was
                // not applied.
                return;
            }
		}
		if (Target.ActiveStatusState.EffectPriority < EnemyBlind.Instance.EffectPriority)
		{ Destroy(gameObject); }
	}

	/// <summary>
	/// Blind needs no per-tick work, because its effect comes from the state change and the
	/// immobilize timer set in Start.
	/// </summary>
	protected override void Tick()
	{
	}

	protected override void Update()
	{
		// The base class's per-frame handling runs before the facing check.
		base.Update();
		if (Target != null)
		{
			// newFlip defaults to 1, so an x scale of exactly 0 counts as facing 1.
			int newFlip = 1;
			if (Target.transform.localScale.x > 0)
				newFlip = 1;
			else if (Target.transform.localScale.x < 0)
				newFlip = -1;
			// The rune is negated only when the facing changes, so it flips once per turn rather
			// than every frame. oldFlip is updated even when there is no rune.
			if (newFlip != oldFlip)
			{
				if (runeOverHeadTransform != null)
					runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * -1, runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);
				oldFlip = newFlip;
			}
		}
	}

	#endregion

	#endregion
}
