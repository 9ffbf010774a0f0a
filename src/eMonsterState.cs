/// <summary>
/// Monster animation states, the same as eHeroState.
/// </summary>
public enum eMonsterState
{
    enter,
    idle,
    walk,
    attack1,
    attack2,
    cast1,
    cast2,
    cast3,
    hurt,
    death,
    leave
}
