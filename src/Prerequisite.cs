/// <summary>
/// Seven cast prerequisite kinds, implicitly 0 to 6 in declared order.
/// </summary>
public enum Prerequisite
{
    StrikeCastPrerequisite,
    ProjectileCastPrerequisite,
    SpawnCastPrerequisite,
    ArchCastPrerequisite,
    TrapCastPrerequisite,
    ContinuatianCastPrerequisite,
    FollowerPrerequisite
}
