/*
 * Three resource kinds, and a serializable struct that pairs a resource kind with a UILabel.
 */
using UnityEngine;
using UnityEngine;

public enum Ressource 
{
	Mats,
	Tools,
	Food	
}

[System.Serializable]
public struct ResourceOverview
{
	public Ressource ress;
	public UILabel label;
}
