/*
 * Keeps two name-keyed tables of delegates: effects that act on string arguments and conditions
 * that return a bool. Conditions are looked up by name. Start fills both tables, then evaluates
 * one sample condition.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManagerTest : MonoBehaviour
{
	private Dictionary<string, EffectManagerTest.EffectTemplate> effectList = new Dictionary<string, EffectManagerTest.EffectTemplate>();

	private Dictionary<string, EffectManagerTest.ConditionTemplate> conditionList = new Dictionary<string, EffectManagerTest.ConditionTemplate>();

	public EffectManagerTest()
	{
	}

	private void Start()
	{
		// Parses every argument as an int and logs the sum, so "2","5" logs 7. A non-numeric
		// argument throws FormatException.
		this.effectList.Add("Add", new EffectManagerTest.EffectTemplate(delegate(string[] args)
		{
			int sum = 0;
			for (int i = 0; i < args.Length; i++)
			{
				sum = sum + int.Parse(args[i]);
			}
			Debug.Log(sum);
		}));
		// Compares the first two arguments as ints; the call below with "3","1" returns true.
		this.conditionList.Add("GreaterThan", new EffectManagerTest.ConditionTemplate((string[] args) => {
			int left = int.Parse(args[0]);
			return left > int.Parse(args[1]);
		}));
		this.CheckCondition("GreaterThan", new string[] { "3", "1" });
	}

	/// <summary>
	/// An unregistered name throws KeyNotFoundException. The args are passed to the delegate as
	/// they are.
	/// </summary>
	public bool CheckCondition(string function, string[] args)
	{
		return this.conditionList[function](args);
	}

	private void Update()
	{
	}

	public delegate bool ConditionTemplate(string[] args);

	public delegate void EffectTemplate(string[] args);
}
