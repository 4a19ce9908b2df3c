/// <summary>
/// Cast prerequisites are per-enemy flags that say whether a cast may go ahead, read through
/// GetAchievedPrerequisite. Each subclass picks its starting value and may register itself on the
/// enemy's matching property, so other code can switch it later through SetAchievedPrerequisite.
/// Follow, projectile, strike and trap prerequisites register themselves and start achieved.
/// Continuation registers itself but starts unachieved. Arch and spawn do not register, and their
/// flag stays false whatever is passed to the setter.
/// </summary>
public abstract class EnemyCastPrerequisite 
{
    protected Enemy user;
    protected bool achievedPrerequisite;


    public EnemyCastPrerequisite(Enemy user)
    {
        this.user = user;
    }

    public abstract void SetAchievedPrerequisite(bool value);
    public bool GetAchievedPrerequisite() => achievedPrerequisite;
}

public class FollowCastPrerequisite : EnemyCastPrerequisite
{
    public FollowCastPrerequisite(Enemy user) : base(user) 
    {
        // Registering here lets other states, such as the Terrarian casts, reach this object
        // through the enemy and switch it off.
        user.FollowPrerequisite = this;
        achievedPrerequisite = true;
    }
    public override void SetAchievedPrerequisite(bool value) => achievedPrerequisite = value;
}

public class ArchCastPrerequisite : EnemyCastPrerequisite
{
    public ArchCastPrerequisite(Enemy user) : base(user) 
    {
        // The setter below also writes false, so the flag stays false for the whole life of this
        // object.
        achievedPrerequisite = false;
    }
    public override void SetAchievedPrerequisite(bool value) => achievedPrerequisite = false;
}

public class ProjectileCastPrerequisite : EnemyCastPrerequisite
{
    public ProjectileCastPrerequisite(Enemy user) : base(user) 
    {
        user.ProjectilePrerequisite = this;
        achievedPrerequisite = true;
    }
    public override void SetAchievedPrerequisite(bool value) => achievedPrerequisite = value;
}

public class StrikeCastPrerequisite : EnemyCastPrerequisite
{
    public StrikeCastPrerequisite(Enemy user) : base(user)
    {
        user.StrikeCastPrerequisite = this;
        achievedPrerequisite = true;
    }

    public override void SetAchievedPrerequisite(bool value) => achievedPrerequisite = value;
}

public class SpawnCastPrerequisite : EnemyCastPrerequisite
{
    public SpawnCastPrerequisite(Enemy user) : base(user)
    {
        achievedPrerequisite = false;
    }
    public override void SetAchievedPrerequisite(bool value) => achievedPrerequisite = false;
}

public class TrapCastPrerequisite : EnemyCastPrerequisite
{
    public TrapCastPrerequisite(Enemy user) : base(user)
    {
        user.TrapCastPrerequisite = this;
        achievedPrerequisite = true;
    }
    public override void SetAchievedPrerequisite(bool value) => achievedPrerequisite = value;
}

public class ContinuatianCastPrerequisite : EnemyCastPrerequisite
{
    public ContinuatianCastPrerequisite(Enemy user) : base(user)
    {
        user.ContinuatianCastPrerequisite = this;
        // Starts false, so a continuation cast is blocked until some code sets the flag to true.
        achievedPrerequisite = false;
    }
    public override void SetAchievedPrerequisite(bool value) => achievedPrerequisite = value;
}
