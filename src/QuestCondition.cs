/*
 * Decides whether a quest condition holds. Check walks the SDCondition values in enum order and
 * runs CheckKind for each one whose bit is set in condition. It stops at the first kind that
 * fails, then turns the outcome round when negate is set. CheckKind reads the camp, current
 * dungeon, combat, quest results and Lua through ZombieManager, plus the quest itself. Every set
 * kind reads the same args array through Arg and IntArg.
 */
using System;
using PixelCrushers.DialogueSystem;

/// <summary>
/// A condition of a quest (to start, to complete, to allow the camp, or of a trigger). Every kind
/// set in condition must hold, with its arguments in args; negate turns the result round.
/// </summary>
[Serializable]
public class QuestCondition
{
    /// <summary>
    /// Bit flags: several kinds may be set at once, and all of them must hold; zero means no
    /// condition.
    /// </summary>
    public SDCondition condition = 0;
    public string[] args = new string[0];
    public bool negate = false;

    public QuestCondition()
    {
    }

    public static bool Check(QuestCondition cond, Quest quest)
    {
        // A null or empty condition passes, and negate is not applied to it.
        if (cond == null || cond.condition == 0)
        {
            return true;
        }
        bool result = true;
        // Example: Location | PartySizeMinValue with args {"camp"}. Both kinds read Arg(0), so the
        // party test gets IntArg(0) of "camp", which is 0, and it passes whenever Location does.
        foreach (SDCondition kind in Enum.GetValues(typeof(SDCondition)))
        {
            if ((cond.condition & kind) != 0 && !cond.CheckKind(kind, quest))
            {
                result = false;
                break;
            }
        }
        // Exclusive or with negate: a passing check with negate set yields false, and a failing
        // one yields true.
        return result != cond.negate;
    }

    private string Arg(int i)
    {
        // An index past the end of args gives an empty string rather than throwing.
        return i < args.Length ? args[i] : string.Empty;
    }

    private int IntArg(int i)
    {
        int v;
        // A missing or non-numeric argument counts as 0, so a min-value kind without its argument
        // passes for any count of zero or more.
        return int.TryParse(Arg(i), out v) ? v : 0;
    }

    private bool CheckKind(SDCondition kind, Quest quest)
    {
        // The managers are fetched before the switch for every kind, including kinds that do not
        // use them.
        ZombieManager zm = ZombieManager.GetInstance();
        ZombieCamp camp = zm.partyManager;
        Dungeon dungeon = zm.adventureManager.currentDungeon;
        switch (kind)
        {
            case SDCondition.Location:
                // Without a current dungeon, Location, DungeonLevel and SpecialEncounter are
                // false.
                return dungeon != null && dungeon.mDungeonID == Arg(0);
            case SDCondition.CombatantDead:
                return camp.IsDead(Arg(0));
            case SDCondition.CombatantKnown:
                return camp.GetAnyOneWithId(Arg(0)) != null;
            case SDCondition.PlayerKnows:
                return LuaManager.GetInstance().GetPlayerKnows(Arg(0));
            case SDCondition.DungeonLevel:
                return dungeon != null && dungeon.Progress >= IntArg(0);
            case SDCondition.CombatantInParty:
                return camp.IsInParty(Arg(0));
            case SDCondition.SpecialEncounter:
                return dungeon != null && dungeon.GetPreparedEncounter() != null
                    && dungeon.GetPreparedEncounter().mSpecial.ToString() == Arg(0);
            case SDCondition.CheckLua:
                return Lua.IsTrue(Arg(0));
            case SDCondition.CounterMinValue:
                return quest.counterValue >= IntArg(0);
            case SDCondition.Never:
                return false;
            case SDCondition.DeadBaddiesMinValue:
                return zm.combatManager.deadBadGuys.Count >= IntArg(0);
            case SDCondition.CampGuardsMinValue:
                return camp.GetCampGuards().Count >= IntArg(0);
            case SDCondition.PreQuestResultTrue:
                return zm.questManager.GetQuestResultValue(quest.preQuest);
            case SDCondition.PreQuestReasonMatch:
                return zm.questManager.GetQuestResultReason(quest.preQuest) == Arg(0);
            case SDCondition.PartySizeMinValue:
                return camp.party.Count >= IntArg(0);
            case SDCondition.AnyQuestResultTrue:
                return zm.questManager.GetQuestResultValue(Arg(0));
            case SDCondition.AnyQuestReasonMatch:
                return zm.questManager.GetQuestResultReason(Arg(0)) == Arg(1);
            case SDCondition.GameOver:
                return zm.IsGameOver;
            case SDCondition.HasPreQuest:
                return !string.IsNullOrEmpty(quest.preQuest);
            case SDCondition.InnerQuestCounterMinValue:
                Quest inner = quest.GetSubQuest(Arg(0));
                return inner != null && inner.counterValue >= IntArg(1);
            case SDCondition.CampMinResource:
                // Arg(0) must name a Ressource member; Enum.Parse throws for any other string, an
                // empty one included.
                return camp.GetRessource((Ressource)Enum.Parse(typeof(Ressource), Arg(0))) >= IntArg(1);
            case SDCondition.MinDay:
                return zm.Day >= IntArg(0);
            case SDCondition.AnyQuestExisted:
                return zm.questManager.GetQuestResult(Arg(0)) != null;
            case SDCondition.CheckGatheredRessource:
                // Compares the camp's stock with the quest's own gather amounts; args are not
                // read.
                return camp.GetRessource(Ressource.Mats) >= quest.gatherMats
                    && camp.GetRessource(Ressource.Tools) >= quest.gatherTools
                    && camp.GetRessource(Ressource.Food) >= quest.gatherFood;
            case SDCondition.CheckGatheredItems:
                return camp.CountCraftingItems(quest.gatherItem.type, quest.gatherItem.quality) >= quest.gatherItemAmount;
            case SDCondition.IsGearSlotBlocked:
                Combatant c = camp.GetAnyOneWithId(Arg(0));
                // Arg(1) must name a GuiList.ItemType member, for the same Enum.Parse reason.
                return c != null && c.mEquipment.IsUnequippable((GuiList.ItemType)Enum.Parse(typeof(GuiList.ItemType), Arg(1)));
            case SDCondition.IsFightActive:
                return zm.combatManager.FightActive;
            case SDCondition.IsMobile:
                return PlatformSimulator.Instance.SimulateAndroid();
        }
        // Kinds without a case here count as met.
        return true;
    }
}
