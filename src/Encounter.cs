using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

/// <summary>
/// A group of fighters with their levels and the kind of encounter (a fight or a special event).
/// Also used as a target list during combat.
/// The fighters are prefab references: PrepareSave keeps their names, AfterLoad loads them back.
/// </summary>
[Serializable]
public class Encounter
{
	public enum EncounterType
	{
		Combat,
		Special
	}

	public enum SpecialEncounter
	{
		None,
		Ambulance,
		Ambulance_Quest,
		Diner,
		Diner_Quest,
		QuestTreasure,
		Supermarket,
		Survivors1,
		Treasure,
		Treasure_Car,
		Treasure_Car_Quest,
		Van,
		Smuggler,
		CivMan,
		CivWoman,
		Berry,
		Deer,
		Dog,
		ForestCave,
		Bunker,
		Shed,
		Plane,
		Police,
		Cave,
		Boy,
		Corpse,
		PunkScout,
		Sea,
		ForestCamp,
		ForestCamping,
		HighwayHorde,
		Schoolbus,
		Lkw,
		Bus,
		MilitaryLkw,
		Military,
		MilitayCamp,
		MilitaryGuard,
		PrisonBus,
		LydiaDiner,
		PunkCamp,
		Church,
		BillDiner,
		Couple,
		PoliceCar,
		House,
		PunkSniper,
		Bank,
		Wall,
		Subway,
		Park,
		PrisonerMale,
		PrisonerFemale,
		Graveyard,
		PunkCity,
		CityMechant,
		CitySurvivors,
		DesertPrison,
		DesertCorpse,
		Deer_Quest
	}

	[XmlIgnore]
	[NonSerialized]
	public Combatant[] mFighters;

	// names of the fighter prefabs, written by PrepareSave
	[XmlArray("Fighters")]
	[XmlArrayItem("Fighter")]
	public string[] mFighterNames;

	public int[] mLevels;
	public EncounterType mEncounterType = EncounterType.Combat;
	public SpecialEncounter mSpecial = SpecialEncounter.None;
	public int index;
	public bool mElite;
	public bool mBoss;
	public int lootValue;

	public Encounter()
	{
	}

	public Encounter(Combatant[] pFighters)
	{
		mFighters = pFighters;
	}

	public void PrepareSave()
	{
		if (mFighters == null)
		{
			mFighterNames = null;
			return;
		}
		mFighterNames = new string[mFighters.Length];
		for (int i = 0; i < mFighters.Length; i++)
		{
			if (mFighters[i] != null)
				mFighterNames[i] = mFighters[i].name.Replace("(Clone)", string.Empty).Trim();
		}
	}

	public void AfterLoad()
	{
		if (mFighterNames == null)
			return;
		mFighters = new Combatant[mFighterNames.Length];
		for (int i = 0; i < mFighterNames.Length; i++)
		{
			if (!string.IsNullOrEmpty(mFighterNames[i]))
			{
				mFighters[i] = Resources.Load<Combatant>(mFighterNames[i]);
				if (mFighters[i] == null)
					Debug.LogError("Encounter cannot load fighter " + mFighterNames[i]);
			}
		}
	}

	[OnSerializing]
	private void OnSerializing(StreamingContext context)
	{
		PrepareSave();
	}

	[OnDeserialized]
	private void OnDeserialized(StreamingContext context)
	{
		AfterLoad();
	}

	// true while at least one fighter is alive
	public bool SignsOfLife()
	{
		if (mFighters == null)
			return false;
		foreach (Combatant c in mFighters)
		{
			if (c != null && c.GetCurrentHP() > 0)
				return true;
		}
		return false;
	}

	// mean level of the encounter's fighters
	public float GetEncounterLevel()
	{
		float sum = 0;
		int count = 0;
		if (mLevels != null)
		{
			for (int i = 0; i < mLevels.Length; i++)
			{
				if (mFighters == null || (i < mFighters.Length && mFighters[i] != null))
				{
					sum += mLevels[i];
					count++;
				}
			}
		}
		if (count == 0 && mFighters != null)
		{
			foreach (Combatant c in mFighters)
			{
				if (c != null)
				{
					sum += c.Level;
					count++;
				}
			}
		}
		return count > 0 ? sum / count : 0;
	}
}
