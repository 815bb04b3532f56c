/*
 * Plain serializable containers for the state of one adventure: an optional defense run, an
 * optional dungeon run, pending event processes, special encounters already seen, dungeon ids and
 * the last loot item. The XmlArray and XmlArrayItem attributes set the element names used when
 * these lists are written or read as XML, so renaming them changes the saved format.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;


[Serializable]
public class AdventureInfo
{
	public DefenseContainer defense;
	public DungeonContainer dungeon;
	public Encounter.SpecialEncounter specialOverride;
	
	[XmlArray("processes")]
	[XmlArrayItem("process")]
	public List<EventProcess> process = new List<EventProcess>();
	
	public bool noSpecials;
	
	[XmlArray("seenEncounters")]
	[XmlArrayItem("encounter")]
	public List<Encounter.SpecialEncounter> seenEvents = new List<Encounter.SpecialEncounter>();
	
	[XmlArray("dungeons")]
	[XmlArrayItem("dungeon")]
	public List<String> dungeons = new List<string>();
	
	public Item lastLoot = new Item();
	
	public AdventureInfo() {}
}

[Serializable]
public class DungeonContainer
{
	public string dungeonId;
	public int progressCounter;
	public int bossCounter;
	public Encounter prepencounter;
	public bool inFight;
	public bool afterFight;
	
	[XmlArray("SpecEncsDefs")]
	[XmlArrayItem("Definition")]
	public List<SpecialEncounterDefinition> specEncs = new List<SpecialEncounterDefinition>();
	
	public DungeonContainer() {}
}


public class DefenseContainer
{
	public string prefab;
	public DefenseCombat.DefenseType type;
	public int waveAmount;
	public int progress;
	public Encounter prepEncounter;
}
