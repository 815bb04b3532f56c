/*
 * Test harness for TriggerManager: holds HP values by name, seeds two entries, then reports a
 * resource change. The table is logged before and after, so heal effects show.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugTriggerTester : MonoBehaviour {

	private Dictionary <string, int> hpTable;
	private static DebugTriggerTester instance;
    public DebugTriggerTester()
    {
		
    }

	private void Awake()
	{
		instance = this;
		hpTable = new Dictionary<string, int>();
	}

	// Use this for initialization
	void Start () 
	{
		hpTable.Add("Walter", 90);
		hpTable.Add("Rainer", 100);

		ScreamTable();

		// Relies on TriggerManager's Awake having already set its instance.
		TriggerManager.Instance().ResourceChanged("gold",20);

		ScreamTable();
	}

	public static DebugTriggerTester Instance()
	{
		return instance;
	}

	public void ScreamTable()
	{
		foreach (string key in hpTable.Keys)
		{
			Debug.Log("HP - " + key + " = " + hpTable[key]);
		}
	
	}

	public void HealOne(string who, int by)
	{
		// Unknown names throw KeyNotFoundException here and in GetHp.
		hpTable[who] += by;
	}

	public int GetHp(string who)
	{
		return hpTable[who];
	}
}
