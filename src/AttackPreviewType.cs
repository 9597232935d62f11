/*
 * Declares two enumerations, one for attack kinds and one for bullet types.
 */
using UnityEngine;

public enum AdvancedKind
{
    Basic, Focus, Spread, Flame, Rocket
}

public enum TypeBullet
{
    Base, Doub, Three, Five, Rocket
}
