/*
 * Runs a multi-wave defense fight: progress counts waves from 1 up to length, and Advance steps it
 * forward. PrepareEncounter builds the current wave's encounter, either from the wave table for
 * Story or by asking the dungeon for the other types. It stores the result in preparedEncounter
 * and appends it to a running list. SpawnEncounter then copies that encounter into live enemies
 * placed in combat slots. Save and Load round-trip type, length, progress and the prepared
 * encounter.
 */
using System.Collections.Generic;
using UnityEngine;

public class DefenseCombat : MonoBehaviour
{
    public enum DefenseType
    {
        Story,
        Generic,
        CampZombie,
        CampPunks,
        GenericPunks,
        GenericScavanger,
        GenericSurvivor,
    }

    public Dungeon dungeon;
    public DefenseType type;
    public DefenseWave[] waves;
    public Encounter preparedEncounter;

    /// <summary>
    /// Number of waves. With 3, progress takes the values 1, 2 and 3, and waves[progress - 1] must
    /// exist for Story defenses.
    /// </summary>
    public int length = 3;

    public int scenario = -1;
    /// <summary>
    /// PrepareEncounter sets this and Advance clears it, so it is true only after a wave is
    /// prepared and before the next advance.
    /// </summary>
    public bool firstPrepared;

    /// <summary>
    /// The wave number starts at 1, which is why every array and index access below subtracts one.
    /// </summary>
    int progress = 1;
    /// <summary>
    /// PrepareEncounter appends every encounter it prepares here, and GetAllEncounters hands out
    /// this same list. Nothing in this class clears it.
    /// </summary>
    List<Encounter> tempDefenseEncounter = new List<Encounter>();
    public int Progress
    {
        get { return progress; }
    }
    public bool CanAdvance()
    {
        // With length 3, progress 2 gives 3 > 3, which is false, so advancing is allowed. Progress
        // 3 gives 4 > 3, so it is refused.
        if (progress + 1 > length)
        {
            return false;
        }

        return true;
    }
    void OnDestroy()
    {
        dungeon = null;
    }
    public Encounter GetPreparedEncounter()
    {
        return preparedEncounter;
    }
    public List<Encounter> GetAllEncounters()
    {
        return tempDefenseEncounter;
    }
    public bool Advance()
    {
        // The flag is cleared even when the advance is refused below.
        firstPrepared = false;
        if (progress + 1 > length)
        {
            return false;
        }

        progress++;

        return true;
    }
    public void PrepareEncounter()
    {
        firstPrepared = true;
        if(preparedEncounter != null)
        {
            preparedEncounter = null;
        }
        // Only the Story case fills this new encounter. The other cases take their encounter from
        // the dungeon and drop this one.
        Encounter e = new Encounter();
        List<Combatant> fighters = new List<Combatant>();
        List<int> levels = new List<int>();

        e.mEncounterType = Encounter.EncounterType.Combat;
        e.index = progress - 1;
        switch (type)
        {
            case DefenseType.Story:
                DefenseWave wave = waves[progress - 1];
                for (int i = 0; i < wave.party.Length; i++)
                {
                    fighters.Add(wave.party[i]);
                    // The level window is the first party member's level plus or minus 2, clamped
                    // to 0–999. The integer Random.Range excludes its maximum, hence max + 1. At
                    // level 1 the window is clamp(-1) = 0 to 3, so the roll is 0, 1, 2 or 3.
                    int min = Mathf.Clamp(ZombieManager.GetInstance().partyManager.party[0].Level - 2, 0, 999);
                    int max = Mathf.Clamp(ZombieManager.GetInstance().partyManager.party[0].Level + 2, 0, 999);
                    levels.Add(UnityEngine.Random.Range(min, max + 1));
                    // The third party member marks the whole encounter elite, so only waves with
                    // at least three members become elite.
                    if (i == 2)
                    {
                        e.mElite = true;
                    }
                }
                e.mFighters = fighters.ToArray();
                e.mLevels = levels.ToArray();
                preparedEncounter = e;

                tempDefenseEncounter.Add(preparedEncounter);
                break;
            case DefenseType.Generic:
                dungeon.PrepareEncounter(true);
                preparedEncounter = dungeon.GetPreparedEncounter();

                tempDefenseEncounter.Add(preparedEncounter);
                break;
            case DefenseType.CampZombie:
                // CampZombie passes progress - 1 and CampPunks passes progress + 2 as the index,
                // so wave 1 requests index 0 or index 3 respectively.
                dungeon.PrepareEncounter(progress - 1, true);
                preparedEncounter = dungeon.GetPreparedEncounter();

                tempDefenseEncounter.Add(preparedEncounter);
                break;
            case DefenseType.CampPunks:
                dungeon.PrepareEncounter(progress + 2, true);
                preparedEncounter = dungeon.GetPreparedEncounter();

                tempDefenseEncounter.Add(preparedEncounter);
                break;
            case DefenseType.GenericPunks:
                preparedEncounter = dungeon.PreparePunks();
                
                tempDefenseEncounter.Add(preparedEncounter);
                break;
            case DefenseType.GenericScavanger:
                preparedEncounter = dungeon.PrepareScavangers();
                tempDefenseEncounter.Add(preparedEncounter);
                break;

            case DefenseType.GenericSurvivor:
                preparedEncounter = dungeon.PrepareSurvivors();
                tempDefenseEncounter.Add(preparedEncounter);
                break;
            default:
                Debug.Log("Da lief was falsch!");
                break;
        }
    }
    public Encounter SpawnEncounter()
    {
        //preparedEncounter might be destroyed - thats why we make a copy
        Encounter pEn = new Encounter();

        pEn.mEncounterType = preparedEncounter.mEncounterType;
        pEn.mElite = preparedEncounter.mElite;
        pEn.mSpecial = preparedEncounter.mSpecial;
        // The copy always has three slots. Slots that are null in the prepared encounter stay null
        // here.
        pEn.mFighters = new Combatant[3];

        for (int i = 0; i < preparedEncounter.mFighters.Length; i++)
        {
            if (preparedEncounter.mFighters[i] != null)
            {
                int lvl = preparedEncounter.mLevels[i];
                // Camp defenses ignore the stored levels and roll a fresh level by day for each
                // fighter.
                if(type == DefenseType.CampPunks || type == DefenseType.CampZombie)
                {
                    lvl = GetLevelForDefense();
                }
                    pEn.mFighters[i] = dungeon.SpawnEnemy(preparedEncounter.mFighters[i], lvl);
                // The same index i picks both the enemy's world position and its combat slot, so
                // slot order matches position order.
                pEn.mFighters[i].transform.position = Dungeon.posEnemy[i];
                ZombieManager.GetInstance().combatManager.PlaceCombatant(Combatant.Alignment.badGuy, pEn.mFighters[i], i);
            }
        }

       
        return pEn;
    }
    private int GetLevelForDefense()
    {
        // Days up to 15 roll levels 2–4, days 16–30 roll 5–7, and later days roll 8–10. For
        // example, on day 20 the first branch sets 5 and 7, the second is skipped, and Range(5, 8)
        // yields 5 to 7.
        int day = ZombieManager.GetInstance().Day;
        int low = 2;
        int high = 4;

        if (day > 15)
        {
            low = 5;
            high = 7;
        }
        if (day > 30)
        {
            low = 8;
            high = 10;
        }
        return UnityEngine.Random.Range(low, high + 1);
    }
    public DefenseContainer Save()
    {
        DefenseContainer dc = new DefenseContainer();
        // A prepared encounter must exist before saving, and PrepareSave runs on it before it is
        // stored in the container.
        preparedEncounter.PrepareSave();

        // Unity appends "(Clone)" to instantiated objects, so stripping it leaves the prefab's
        // name for reloading.
        dc.prefab = base.name.Replace("(Clone)", string.Empty);
        dc.type = this.type;
        dc.waveAmount = length;
        dc.progress = progress;
        dc.prepEncounter = preparedEncounter;

        return dc;
    }
    public void Load(DefenseContainer dc)
    {
        this.type = dc.type;
        this.length = dc.waveAmount;
        progress = dc.progress;
        this.preparedEncounter = dc.prepEncounter;
        // The container must hold a prepared encounter, since AfterLoad is called on it
        // unconditionally.
        this.preparedEncounter.AfterLoad();
    }
}
