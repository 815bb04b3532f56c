using UnityEngine;
using System;

public class PlatformSimulator : MonoBehaviour 
{
	public enum Simulate{ none, pc, android, ios}
	
	private static PlatformSimulator instance;
	public static PlatformSimulator Instance{get{return instance;}}
	
	public Simulate simulate = Simulate.none;
	public bool drmFree;
	
	private Simulate actualPlatform = Simulate.pc; //PC is standard

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(this);
		
		#if UNITY_ANDROID 
		actualPlatform = Simulate.android; //Android becomes Android no matter what
		
		//Fixes for XML
		if(Application.platform == RuntimePlatform.Android)
        {
            System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");        
			
			Encounter encounterTest = new Encounter();
			Quest questTest = new Quest();
			JobInfo jobTest = new JobInfo();
			Recepie recipeTest = new Recepie();
			Achievement achievementTest = new Achievement();
        }
		#elif UNITY_IOS
		actualPlatform = Simulate.ios;
		#endif
	}
	
	public bool SimulateAndroid()
	{
		if(simulate != Simulate.none)
		{
			return (simulate == Simulate.android || simulate == Simulate.ios);
		}
		else
		{
			return (actualPlatform == Simulate.android || actualPlatform == Simulate.ios);
		}
	}
	
	public bool IsAndroid()
	{
		if(simulate != Simulate.none)
		{
			return (simulate == Simulate.android);
		}
		else
		{
			return (actualPlatform == Simulate.android);
		}
	}
}
