/*
 * Syringe consumable. hasAttribs picks between a health variant and a stat variant, which sets the
 * localization key, the sprite name, the material cost and the buff applied on use, always with a
 * duration of 4.
 */
using UnityEngine;
using System.Collections.Generic;

public class Syringe : Consumable 
{
	public List<BaseAttribute> attributes;
	public bool hasAttribs = false;
	public int baseRate = 0;

	private int duration = 4;

	public Syringe():base(){}

	public Syringe(int rate, List<BaseAttribute> attrib):
	base(Consumable.ConsumableType.none, 0)
	{
		baseRate = rate;
		attributes = attrib;

		// A null or empty list keeps the health variant.
		if( attrib != null && attrib.Count != 0)
		{
			hasAttribs = true;
		}
	}

	public Syringe(int rate):
	base(Consumable.ConsumableType.none, 0)
	{
		baseRate = rate;
		hasAttribs = false;
	}

	public override string GetName()
	{
		if(hasAttribs)
		{
			// For example, a health syringe of rate 5 looks up "Syringe_Health_5".
			return Localization.Get( "Syringe_Stat_" + baseRate );
		}
		else
		{
			return Localization.Get( "Syringe_Health_" + baseRate );
		}
	}

	public override string GetLocaName ()
	{
		if(hasAttribs)
		{
			return "Syringe_Stat_" + baseRate;
		}
		else
		{
			return "Syringe_Health_" + baseRate;
		}
	}
	public override string GetSpriteName()
	{
		if(hasAttribs)
		{
			return "buff_syringe_stat_" + baseRate;
		}
		else
		{
			return "buff_syringe_health_" + baseRate;
		}
	}
	
	public override Costs GetCost()
	{
		// The starting 10 is replaced on every path. Health syringes cost 3 below rate 10 and 5
		// from 10 up; stat syringes cost 2 below rate 50 and 4 from 50 up.
		Costs cost = new Costs(Ressource.Mats, 10);

		if(!hasAttribs)
		{
			if(baseRate < 10)
			{
				cost.value = 3;
			}
			else
			{
				cost.value = 5;
			}
		}
		else
		{
			if(baseRate < 50)
			{
				cost.value = 2;
			}
			else
			{
				cost.value = 4;
			}
		}

		return cost;
	}

	public override Item UseItem (Combatant combatant)
	{
		BuffBase buff = null;

		if(!hasAttribs)
		{
			// The values are written onto the loaded prefab's component before the buff manager
			// instantiates it for the combatant.
			buff = ((GameObject)Resources.Load( "Buff_Syringe_Health" )).GetComponent<BuffOnActionEnd>();
			((BuffOnActionEnd)buff).mRegPercent = baseRate;
			buff.mDuration = duration;
			buff.mBuffID = "Buff_Syringe_Health_" + baseRate;
			ZombieManager.GetInstance().buffManager.InstantiateBuff(buff, combatant, combatant);
		}
		else
		{
			buff = ((GameObject)Resources.Load( "Buff_Syringe_Stat") ).GetComponent<BuffOnAttribute>();
			((BuffOnAttribute )buff ).mPercentValue = GetBuffRate( baseRate );
			buff.mBuffID = "Buff_Syringe_Stat_" + baseRate;
			buff.mDuration = duration;
			ZombieManager.GetInstance().buffManager.InstantiateBuff(buff, combatant, combatant);
		}

		AudioSystem.Instance.StartCoroutine(AudioSystem.Instance.PlayEffect(AudioSystem.SoundFX.powerup));
		// Using the syringe removes it from the party's items; null means no replacement item.
		ZombieManager.GetInstance().partyManager.RemoveItem(this);
		return null;
	}

	public static int GetBuffRate(int baseRate)
	{
		// Stat buffs get 50 percent below rate 50 and 75 from 50 up; for example, 30 gives 50 and
		// 60 gives 75.
		int result = 50;

		if(baseRate >= 50)
		{
			result = 75;
		}

		return result;
	}
}
