/*
 * Instantiates a combatant prefab, equips it with forged gear and registers it with the party and,
 * during combat, with the combat side lists, placing its model at a dungeon slot. Spawn runs on
 * enable unless onEnable is off. During combat each side is capped at three, and the call returns
 * early when that side is full. At the end the new combatant goes into the combatants list, either
 * at the front or through PriorityTurn.
 */
using UnityEngine;

public class SpawnCombatant : MonoBehaviour
{
	public Combatant combatant;
	public bool permanent = false;
	public bool enemy = false;
	public bool NPC = false;
	public bool setInParty = false;
	public bool inCombat = false;
	public bool onEnable = true;
	public ItemContainer[] newEquip;
	public SkillActive skillToUse;
	public bool setTurnPriotityInCombat = false;

	private void OnEnable()
	{
		if( onEnable )
			Spawn();
	}
	
	public void Spawn()
	{
		// The side cap applies only in combat; outside combat no limit is checked.
		if (inCombat)
        {
            if (!enemy)
            {
                if (ZombieManager.GetInstance().combatManager.goodGuys.Count >= 3)
                    return;
            }
            else
            {
                if (ZombieManager.GetInstance().combatManager.badGuys.Count >= 3)
                    return;
            }	
        }
		
		Debug.Log("Caution! SpawnCombatant called!");
		
		Combatant com = Instantiate(combatant) as Combatant;
		com.CombatantStart();

        Item item;
		foreach (ItemContainer i in newEquip)
		{
			Debug.Log("Adding Gear!");
            // Items that are not Gear are only logged and are not equipped.
            item = LootManager.ForgeItem(i.type, i.level, null, i.wtype, i.ammoType, -1);
			if(item is Gear)
			{
                com.mEquipment.EquipGear((Gear)item);
				Debug.Log("Combatant is now wearing new gear!");
			}
			else
			{
				Debug.Log("Invalid Gear!");
			}
		}
		
		if(!enemy)
		{
			ZombieManager.GetInstance().partyManager.AddCombatant(com);
			if(!permanent)
				com.temp = true;
		}
		com.isControllable = !NPC;
		if(setInParty==true&&enemy==false)
		{
			ZombieManager.GetInstance ().partyManager.AddToParty(com);
		}
		
		// Allies take the index of the last party member, so their position matches the party
		// size. Enemies take badGuys.Count before they are added; for example, with two enemies
		// present the new one goes to posEnemy[2] and becomes the third.
		if(!enemy)
		{
			((ZombieCombatant)com).GetMyModel.position = Dungeon.posPlayer[ZombieManager.GetInstance().partyManager.GetParty().Count - 1];
			if(inCombat)
				ZombieManager.GetInstance().combatManager.goodGuys.Add(com);
		}
		else if (inCombat == true && enemy == true)
		{
			((ZombieCombatant)com).GetMyModel.position = Dungeon.posEnemy[ZombieManager.GetInstance().combatManager.badGuys.Count];
			ZombieManager.GetInstance().combatManager.badGuys.Add(com);
        }
         
        com.CombatantStart();
		if(skillToUse!=null)
		{
			com.ForceSkill = com.FindSkillByID(skillToUse.mSkillID);
		}
		// PriorityTurn is used only when both flags are set; otherwise the combatant is inserted
		// at the front of the combatants list.
		if(setTurnPriotityInCombat && inCombat)
			ZombieManager.GetInstance().combatManager.PriorityTurn(com);
		else
			ZombieManager.GetInstance().combatManager.combatants.Insert(0, com);
	}
}
