/*
 * Serializable settings for one special encounter: a chance value, two flags and a level range
 * that defaults to 0 to 20.
 */
using System;

[Serializable]
public class SpecialEncounterDefinition
{
    public Encounter.SpecialEncounter mSpecial;
    public int mChance;
    public bool onlyOnce = true;
    public bool inactive;
    public int minLevel;
    public int maxLevel = 20;

    public SpecialEncounterDefinition() { }

    /// <summary>
    /// This constructor always resets the level range to 0 and 20.
    /// </summary>
    public SpecialEncounterDefinition(Encounter.SpecialEncounter pSpecial, int pChance, bool pOnlyOnce, bool pInactive)
    {
        this.mSpecial = pSpecial;
        this.mChance = pChance;
        this.onlyOnce = pOnlyOnce;
        this.inactive = pInactive;
        this.minLevel = 0;
        this.maxLevel = 20;
    }
}
