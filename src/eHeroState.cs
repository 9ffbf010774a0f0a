/*
 * Hero states from enter to leave, numbered 0 through 10 in declaration order.
 */
using UnityEngine;

public enum eHeroState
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
