/*
 * Makes an enemy cast one spell on itself after the spell's casting time, and keeps it immune for
 * the whole state. Enter sets the immunity and starts the countdown. Execute fires the spell on
 * the frame the countdown reaches zero. IsReadyToExit holds the state until then, and Exit removes
 * the immunity.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ElymasEyeForAnEye", menuName = "States/ElymasEyeForAnEye", order = 1)]
public class ElymasEyeForAnEye : EnemySpecialAttack
{
    [SerializeField]
    private SpellCast eyeForAnEye;

    /// <summary>
    /// Not serialized, so it is set only by Enter; being a field of the asset, it is shared by
    /// every enemy that uses this asset.
    /// </summary>
    [System.NonSerialized]
    private float castTimer;
    
    public static ElymasEyeForAnEye Instance { get; private set; }
    
    public override void Enter(Enemy user)
    {
        base.Enter(user);
        // Infinite immunity lasts until Exit sets it back to zero.
        user.ImmuneTimer = float.PositiveInfinity;
        castTimer = eyeForAnEye.CastingTime;
    }
    
    public override void Execute(Enemy user)
    {
        if (castTimer > 0)
        {
            castTimer -= Time.deltaTime;
            // Checked inside the decrement so the spell fires only on the frame the timer crosses
            // zero; after that the outer check skips all work.
            if (castTimer <= 0)
            {
                eyeForAnEye.CastSpell(user.transform.position, user.transform.position, user, user.transform, true);
            }
        }
    }

    public override void Exit(Enemy user)
    {
        base.Exit(user);
        user.ImmuneTimer = 0;
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Holds the enemy in this state until the cast has fired.
        return castTimer <= 0;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
