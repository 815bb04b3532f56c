/*
 * Turns a click on a combat HUD button into one action chosen by buttonEvent. OnClick passes the
 * click to ClickMe unless a BlockableButton on the same object is Blocked. ClickMe falls back to
 * the object named GameManager as affectedObject, then switches on buttonEvent to finish a
 * SequentialEvent, push a talent onto the HUD skill bar, store a chosen skill or target in the
 * acting combatant's CombatAction(Clone) LocalVariables, or open the combat inventory. The acting
 * combatant always comes from DeadAgeCombatHUD.Instance.WhosTurnIsIt, and most branches also
 * report the click through ButtonClickNotificator.
 */
using UnityEngine;

public class ButtonEventCall : MonoBehaviour
{
    public bool noLoca;
    public ButtonEvent buttonEvent;
    public GameObject affectedObject;
    public int affectedValue = -1;

    //For hint and print functions
    private DeadAgeCombatHUD hud;

    private void Start()
    {
        if (affectedObject == null)
        {
            affectedObject = GameObject.Find("GameManager");
        }
    }

    public void ClickMe()
    {
        // Repeated here because ClickMe may run before Start, or after the found object was
        // destroyed, which Unity's == null also reports.
        if (affectedObject == null)
        {
            affectedObject = GameObject.Find("GameManager");
        }

        //Call certain functions
        switch (buttonEvent)
        {
            case ButtonEvent.Attack:
                // Attack needs a SequentialEvent on affectedObject; FinishHim completes it.
                affectedObject.GetComponent<SequentialEvent>().FinishHim();
                break;
            case ButtonEvent.Loot:
                Debug.Log("The code line above this one used to be active!");
                break;
            case ButtonEvent.DATalentMelee:
                // Melee, training and trap buttons each look up a talent by its key on the acting
                // combatant and show it in the skill bar; the ranged button instead takes the
                // bar's current ranged talent.
                CombatantTalentAB talent = DeadAgeCombatHUD.Instance.WhosTurnIsIt.FindTalent("Talent_Nahkampf");
                DeadAgeCombatHUD.Instance.GetHUDBar().UpdateSkillbar(talent);
                ButtonClickNotificator.FireEvent(AllButtons.Combat_Melee, string.Empty);
                break;
            case ButtonEvent.DATalentRange:
                DeadAgeCombatHUD.Instance.GetHUDBar().UpdateSkillbar(DeadAgeCombatHUD.Instance.GetHUDBar().GetCurrentRangedTalent());
                ButtonClickNotificator.FireEvent(AllButtons.Combat_Ranged, string.Empty);
                break;
            case ButtonEvent.DoSkill:
                Combatant newGuy = DeadAgeCombatHUD.Instance.WhosTurnIsIt;
                // The skill goes into the LocalVariables of the CombatAction(Clone) child first,
                // because ShowTargetButtons below reads it back from there; the combat controller,
                // when present, gets the same skill.
                LocalVariables localVar = newGuy.transform.FindChild("CombatAction(Clone)").GetComponent<LocalVariables>();
                localVar.Skill = GetComponent<DeadAgeCombatHUDSkill>().GetSkill();
                ButtonClickNotificator.FireEvent(GetComponent<DeadAgeCombatHUDSkill>().buttonEvent, string.Empty);
                if (newGuy != null && newGuy.GetCombatController() != null)
                {
                    newGuy.GetCombatController().SetSkill(GetComponent<DeadAgeCombatHUDSkill>().GetSkill());
                }
                DeadAgeCombatHUD.Instance.GetHUDBar().ShowTargetButtons(localVar.Skill, GetComponent<DeadAgeCombatHUDSkill>());
                break;
            case ButtonEvent.DAHUDInventory:
                ButtonClickNotificator.FireEvent(AllButtons.Combat_Backpack, string.Empty);
                DeadAgeCombatHUD.Instance.Visible(false);
                // The HUD is hidden before the inventory book opens, and tooltips are switched off
                // globally and on both tooltip instances.
                Book.OpenCombatInventory(DeadAgeCombatHUD.Instance.WhosTurnIsIt);
                GuiTooltip.showTooltip = false;
                GuiTooltip.Instance.DeactivateTooltip();
                GuiCombatTooltip.Instance.DeactivateTooltip();
                break;
            case ButtonEvent.DAHUDTraining:
                CombatantTalentAB trainingTalent = DeadAgeCombatHUD.Instance.WhosTurnIsIt.FindTalent("Talent_Ausbildung");
                DeadAgeCombatHUD.Instance.GetHUDBar().UpdateSkillbar(trainingTalent);
                ButtonClickNotificator.FireEvent(AllButtons.Combat_Help, string.Empty);
                break;
            case ButtonEvent.DATalentMoxie:
                CombatantTalentAB inventionTalent = DeadAgeCombatHUD.Instance.WhosTurnIsIt.FindTalent("Talent_Erfindung");
                DeadAgeCombatHUD.Instance.GetHUDBar().UpdateSkillbar(inventionTalent);
                ButtonClickNotificator.FireEvent(AllButtons.Combat_Trap, string.Empty);
                break;
            case ButtonEvent.PickTarget:
                Combatant target = DeadAgeCombatHUD.Instance.WhosTurnIsIt;
                LocalVariables localVariables = target.transform.FindChild("CombatAction(Clone)").GetComponent<LocalVariables>();
                // The target is written into the combatant's locals before its DecideAction event
                // is finished; afterwards the global variable attack is set to go.
                GetComponent<DeadAgeCombatHUDTarget>().PassToLocals(localVariables, target);
                ButtonClickNotificator.FireEvent(GetComponent<DeadAgeCombatHUDTarget>().buttonEvent, string.Empty);
                DeadAgeCombatHUD.Instance.Visible(false);
                target.transform.FindChild("CombatAction(Clone)/DecideAction").GetComponent<SequentialEvent>().FinishHim();
                ZombieManager.GetInstance().gameManager.GetComponent<GlobalVariables>().SetVariable("attack", "go");
                break;
            case ButtonEvent.CombatToInventory:
                Debug.LogWarning("Falsche Funktion!");
                break;
            // noFunction does nothing; Loot, CombatToInventory and values without a case only log
            // a message.
            case ButtonEvent.noFunction:
                break;
            default:
                Debug.Log("This Button has no assigned function!");
                break;
        }
    }

    private void OnClick()
    {
        // Unity objects convert to bool, so this reads: no BlockableButton, or one that is not
        // Blocked.
        if(!GetComponent<BlockableButton>() || (GetComponent<BlockableButton>() && !GetComponent<BlockableButton>().Blocked))
            ClickMe();
    }

    /// <summary>
    /// Unity stores enum fields as their integer value, so inserting or reordering members changes
    /// what existing buttons in scenes do.
    /// </summary>
    public enum ButtonEvent
    {
        noFunction,
        Attack,
        Loot,
        DATalentMelee,
        DATalentRange,
        DATalentMoxie,
        DAHUDInventory,
        DAHUDTraining,
        DoSkill,
        PickTarget,
        CombatToInventory,
    }
}
