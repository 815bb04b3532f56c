/*
 * Serializable dungeon area data: a level range, party arrays and a three-slot boss party.
 */
using System;

[Serializable]
public class DungeonArea
{
    public int minLevel;
    public int maxLevel;
    public ArrayParty[] parties;

    public Combatant[] bossParty = new Combatant[3];
}
