/*
 * Statistic categories as bit flags; each member is a power of two, so categories can be combined.
 */
using System;

[Flags]
public enum Stat
{
    Game = 1,
    Kill = 2,
    Weapon = 4,
    Loot = 8,
    Ressources = 16,
}
