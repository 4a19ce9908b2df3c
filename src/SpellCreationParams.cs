using UnityEngine;

/// <summary>
/// Params for initalizing SpellObject
/// </summary>
public class SpellCreationParams
{
    /// <summary>
    /// How many runes the spell uses.
    /// </summary>
    internal int RuneAmount;

    /// <summary>
    /// The owner of the spell
    /// </summary>
    public Player Player { get; private set; }
    /// <summary>
    /// Where the spell should initially appear in
    /// </summary>
    public Vector2 Position { get; private set; }
    /// <summary>
    /// The mouse position. The centre of a target mechanism.
    /// </summary>
    public Vector2 AimPoint { get; private set; }
    /// <summary>
    /// Where the spell is initially aimed towards.
    /// </summary>
    public Vector2 AimDirection { get; private set; }
    /// <summary>
    /// The current velocity of the Player.
    /// </summary>
    public Vector2 VelocityOffset { get; private set; }
    /// <summary>
    /// Creates an instance of SpellCreationParams when spells are spawned through the spellbook.
    /// </summary>
    /// <param name="player">The owner of the spell</param>
    /// <param name="position">Where the spell should initially appear in</param>
    /// <param name="aimPoint">where the spell should initially be pointed towards</param>
    /// <param name="velocityOffset">The velocity of the player</param>
    public SpellCreationParams(Player player, Vector2 position, Vector2 aimPoint, Vector2 velocityOffset)
    {
        Player = player;
        Position = position;
        AimPoint = aimPoint;
        // Set to the aim point itself, not to a direction worked out from Position, so
        // AimDirection and AimPoint always hold the same value here.
        AimDirection = aimPoint;
        VelocityOffset = velocityOffset;
    }
}
