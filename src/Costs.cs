/*
 * Pairs a resource with an amount; the empty constructor lets serializers create it.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class Costs
{
	public Ressource ress;
	public int value;
	
	public Costs () {}
	public Costs (Ressource r, int val) 
	{
		ress = r;
		value = val;
	}
}
