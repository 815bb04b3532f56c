/*
 * The races Zombie and Punk, and a serializable struct that pairs a race with a UIProgressBar.
 */
using UnityEngine;

public enum Race
{
	Zombie,
	Punk
}

[System.Serializable]
public struct RaceThread
{
	public Race race;
	public UIProgressBar threatslider;
}
